namespace SV2.Types
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Statistics about a module.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ModuleStatistics : IDeepCloneable
    {
        #region Properties
        /// <summary>
        /// Module to which these statistics refer.
        /// </summary>
        [DataMember]
        public Guid ModuleID { get; set; }

        /// <summary>
        /// Module type, for modules which aren't recognized or supported by the client library
        /// </summary>
        [DataMember(IsRequired = false)]
        public string ModuleType { get; set; }


        /// <summary>
        /// Time since the module instance was created and registered with the server, expressed in nanoseconds.
        /// </summary>
        [DataMember]
        public long TimeSinceModuleStart { get; set; }


        /// <summary>
        /// Count of the number of buffers processed by the module.
        /// </summary>
        /// <remarks>For decoders, this means the count of successofully decoded frames/pictures</remarks>
        [DataMember]
        public long BuffersProcessedCount { get; set; }


        /// <summary>
        /// Count of the number of bytes processed by the module.
        /// </summary>
        /// <remarks>For decoders, this means the amount of successofully data decoded</remarks>
        [DataMember]
        public long BytesProcessedCount { get; set; }


        #endregion


        #region IDeepCloneable Interface

        /// <summary>
        /// Gets a deep copy of the object.
        /// </summary>
        /// <returns>A deep copy of the object.</returns>
        public object DeepClone()
        {
            // Every member is a value type or an immutable string, so copying them yields an
            // independent instance. TimeSinceModuleStart is in nanoseconds, where one second is
            // 1,000,000,000, and a long covers about 292 years of uptime.
            return new ModuleStatistics()
            {
                ModuleID = ModuleID,
                TimeSinceModuleStart = TimeSinceModuleStart,
                BuffersProcessedCount = BuffersProcessedCount,
                BytesProcessedCount = BytesProcessedCount,
                ModuleType = ModuleType
            };
        }

        #endregion
    }
}
