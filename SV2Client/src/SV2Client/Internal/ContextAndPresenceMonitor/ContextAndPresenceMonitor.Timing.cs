using System;

namespace SV2Client.Internal
{
    internal sealed partial class ContextAndPresenceMonitor
    {
        // Step of the waits between two context retrievals, so that a cancellation is seen quickly.
        private static readonly TimeSpan MinimumTimeInterval = TimeSpan.FromMilliseconds(100);
    }
}
