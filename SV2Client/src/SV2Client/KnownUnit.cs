/*
 * Serializable record of a unit seen before, keeping its URN, UUID, last UnitUri, physical
 * address, capabilities and friendly name. Every URN write, whether from either property or the
 * constructor, goes through UpdateURN, which keeps an older and a newer spelling of the SV2 URN
 * side by side. The obsolete LastKnownUri member remains so that data holding a plain Uri can
 * still be read into LastKnownUnitUri.
 */
using System;
using System.Runtime.Serialization;

namespace SV2Client
{
    [DataContract]
    public class KnownUnit
    {
        public KnownUnit()
        {
            this.urn = string.Empty;
            this.latestUrn = string.Empty;
            this.Uuid = string.Empty;
            this.LastKnownUri = null;
            this.LastKnownUnitUri = null;
            this.PhysicalAddress = string.Empty;
            this.Capabilities = UnitCapabilities.Unknown;
            this.LastKnownFriendlyName = string.Empty;
        }

        public KnownUnit(string urn, string uuid, UnitUri uri, string physicalAddress, UnitCapabilities capabilities, string lastKnownFriendlyName)
        {
            this.UpdateURN(urn);
            this.Uuid = uuid;
            this.LastKnownUnitUri = uri;
            this.PhysicalAddress = physicalAddress;
            this.Capabilities = capabilities;
            this.LastKnownFriendlyName = lastKnownFriendlyName;
        }

        [DataMember(Order = (int)Order.Urn)]
        [Obsolete("Use LatestUrn instead")]
        public string Urn
        {
            get { return this.urn; }
            set
            {
                if (this.urn != value)
                {
                    this.UpdateURN(value);
                }
            }
        }

        [DataMember(Order = (int)Order.LastestUrn)]
        public string LatestUrn
        {
            get { return this.latestUrn; }
            set
            {
                if (this.latestUrn != value)
                {
                    this.UpdateURN(value);
                }
            }
        }

        [DataMember(Order = (int)Order.Uuid)]
        public string Uuid { get; set; }

        [DataMember(Order = (int)Order.LastKnownUri)]
        [Obsolete("This method has been deprecated. Use LastKnownUnitUri instead.", false)]
        public Uri LastKnownUri
        {
            get{ return null; }
            // Only seeds LastKnownUnitUri when none is set yet and the value is not null. The
            // getter always returns null, so this member carries no value out when serialized.
            set
            {
                if (this.lastKnownUnitUri == null && value != null)
                {
                    this.lastKnownUnitUri = new UnitUri(value);
                }
            }
        }


        [DataMember(Order = (int)Order.LastKnownUnitUri, IsRequired = false)]
        public UnitUri LastKnownUnitUri
        {
            get { return this.lastKnownUnitUri; }
            set
            {
                // Stores a deep clone only when the value differs from the current one, so the
                // caller's UnitUri instance is not held.
                if (this.lastKnownUnitUri != value)
                {
                    this.lastKnownUnitUri = value.DeepClone();
                }
            }
        }

        [DataMember(Order = (int)Order.PhysicalAddress)]
        public string PhysicalAddress { get; set; }

        [DataMember(Order = (int)Order.Capabilities)]
        public UnitCapabilities Capabilities { get; set; }

        [DataMember(Order = (int)Order.LastKnownFriendlyName)]
        public string LastKnownFriendlyName { get; set; }

        /// <summary>
        /// Sets both fields to the given value, then maps the SV2 pair: given SV2v1, LatestUrn
        /// becomes SV2; given SV2, Urn becomes SV2v1. Any other value lands unchanged in both
        /// fields.
        /// </summary>
        void UpdateURN(string urnValue)
        {
            this.urn = urnValue;
            this.latestUrn = urnValue;
            if (urnValue == UnitURN.SV2v1)
            {
                this.latestUrn = UnitURN.SV2;
            }
            else if (urnValue == UnitURN.SV2)
            {
                this.urn = UnitURN.SV2v1;
            }
        }

        string urn;
        string latestUrn;
        UnitUri lastKnownUnitUri;

        #pragma warning disable 0169
        /// <summary>
        /// Fixes the DataMember order. LastKnownUri comes before LastKnownUnitUri, so when both are
        /// present the newer member's value replaces the one seeded from the old Uri.
        /// </summary>
        enum Order : int
        {
            Urn = 0,
            LastestUrn,
            Uuid,
            LastKnownUri,
            LastKnownUnitUri,
            PhysicalAddress,
            Capabilities,
            LastKnownFriendlyName,
        }
        #pragma warning restore 0169
    }
}
