namespace SV2Client.Internal
{
    /// <summary>
    /// Outcome of contacting a unit: whether a unit of the requested type answered at the URI, and the UUID it gave.
    /// </summary>
    internal class UnitPresenceEntry
    {
        /// <summary>
        /// Uri may be null when taken from an SSDP reply without a usable LOCATION.
        /// </summary>
        public UnitPresenceEntry(string unitTypeUrn, bool presentOnNetwork, UnitUri uri, string uuid)
        {
            UnitTypeUrn = unitTypeUrn;
            PresentOnNetwork = presentOnNetwork;
            Uri = uri;
            Uuid = uuid;
        }

        public string UnitTypeUrn { get; private set; }

        public bool PresentOnNetwork { get; private set; }

        public UnitUri Uri { get; private set; }

        public string Uuid { get; private set; }

        public override string ToString()
        {
            return string.Format("UnitPresenceEntry: {0} {1} {2} {3}", UnitTypeUrn, PresentOnNetwork, Uri, Uuid);
        }
    }
}
