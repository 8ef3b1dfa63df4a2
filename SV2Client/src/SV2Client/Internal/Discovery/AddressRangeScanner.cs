/*
 * Groups what one in-flight unit contact needs: its presence task, its timeout and linked
 * cancellation sources, and the Autofac-owned first-contact client whose Owned wrapper ends its
 * lifetime.
 */
using System.Threading;
using System.Threading.Tasks;
using Autofac.Features.OwnedInstances;

namespace SV2Client.Internal
{
    internal class AddressRangeScanner
    {
        private static readonly ILogger Log = LoggerManager.GetLogger(typeof(AddressRangeScanner));

        internal class TaskProcessingEntry
        {
            public Task<UnitPresenceEntry> Task { get; set; }

            public CancellationTokenSource TimeoutTokenSource { get; set; }

            public CancellationTokenSource LinkedTokenSource { get; set; }

            public Owned<IUnitFirstContactClient> FirstContactClient { get; set; }
        }
    }
}
