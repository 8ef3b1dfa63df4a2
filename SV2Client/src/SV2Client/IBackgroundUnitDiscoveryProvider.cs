using System;

namespace SV2Client
{
    /// <summary>
    /// Groups functionality related to running a background task to detect encoders/decoders.
    /// Once started (via ActivateBackgroundMonitoring()), the provider sends progress notifications for every potential unit that it detects.
    /// </summary>
    public interface IBackgroundUnitDiscoveryProvider
    {
        /// <summary>
        /// The given progress gets one report for each potential unit while monitoring stays
        /// active.
        /// </summary>
        void ActivateBackgroundMonitoring(IProgress<UnitDiscoveryEntry> progress);
        void DeactivateBackgroundMonitoring();
    }
}
