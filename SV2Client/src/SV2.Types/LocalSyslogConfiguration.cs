namespace SV2.Types
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Plain data contract with no equality or cloning members, so == and Equals compare
    /// references.
    /// </summary>
    [Serializable]
    [DataContract]
    public class LocalSyslogConfiguration
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the log level of the SV2.
        /// </summary>
        [DataMember]
        public LogLevel Level { get; set; }

        /// <summary>
        /// Gets or sets the platforms process that this local syslog
        /// configuration applies to
        /// </summary>
        [DataMember]
        public DeviceProcess Process { get; set; }

        #endregion
    }
}
