namespace SV2.Types
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Marker object for modules which aren't supported by the client
    /// </summary>
    [Serializable]
    [DataContract]
    public class ModuleMarker: IModule
    {
        /// <summary>
        /// The marker is only a placeholder. Connection checks and cloning throw, so it must be
        /// swapped for the real module with the same ModuleID before use.
        /// </summary>
        private const string NotImplementedMessage = "ModuleMarker isn't intended to be used outside the serialization process. Replace with the actual module with the same ModuleID before use.";

        #region Properties

        /// <summary>
        /// Module's globally unique identifier.
        /// Usually generated on the client side on registration.
        /// </summary>
        [DataMember]
        public Guid ModuleID { get; set; }


        /// <summary>
        /// Optionally the module type as a lower case string.
        /// </summary>
        [DataMember]
        public string ModuleType { get; set; }

        #endregion

        #region Methods

        /// <inheritdoc />
        public bool CanConnect(ModuleEndpoint endPoint, Type moduleType)
        {
            throw new NotImplementedException(NotImplementedMessage);
        }


        /// <inheritdoc />
        public object DeepClone()
        {
            throw new NotImplementedException(NotImplementedMessage);
        }

        #region Object overloads

        /// <inheritdoc />
        public bool Equals(IModule other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            if (GetType() != other.GetType())
            {
                return false;
            }

            // Only the exact type and ModuleID decide equality, so ModuleType is ignored.
            return ModuleID == other.ModuleID;
        }


        #endregion

        #endregion
    }
}
