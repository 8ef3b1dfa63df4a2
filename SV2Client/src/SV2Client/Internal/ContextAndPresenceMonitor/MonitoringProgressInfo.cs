namespace SV2Client.Internal
{
    /// <summary>
    /// What ContextAndPresenceMonitor tells its caller about a unit: a change of presence (IsPresent set),
    /// or a new context or responsiveness (IsPresent null).
    /// </summary>
    internal class MonitoringProgressInfo
    {
        /// <summary>
        /// Only stores the values. The pairing of IsPresent with the other fields is left to the
        /// caller.
        /// </summary>
        public MonitoringProgressInfo(string uuid, bool? isPresent, UnitUri uri, UnitResponsiveness? responsiveness, object context)
        {
            Uuid = uuid;
            IsPresent = isPresent;
            Uri = uri;
            Responsiveness = responsiveness;
            Context = context;
        }

        public string Uuid { get; private set; }

        public bool? IsPresent { get; private set; }

        public UnitUri Uri { get; private set; }

        public UnitResponsiveness? Responsiveness { get; private set; }

        public object Context { get; private set; }

        public override string ToString()
        {
            // A null IsPresent or Responsiveness prints as an empty string.
            return string.Format("MonitoringProgressInfo: {0} present:{1} uri:{2} {3} {4}", Uuid, IsPresent, Uri, Responsiveness, Context);
        }
    }
}
