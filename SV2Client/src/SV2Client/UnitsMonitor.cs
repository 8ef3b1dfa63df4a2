/*
 * Keeps a set of units watched for the caller, each with an EditableUnitSnapshot keyed by UUID.
 * Units come in three ways: by address (after the unit is asked for its UUID), as known units, or
 * from a background discovery provider. Each one first passes the exclusion rules and is then
 * handed to ContextAndPresenceMonitor. The monitor pushes presence, context and responsiveness
 * updates into an async queue, and one background task reads that queue to update the snapshots.
 * Changes are reported to the registered progresses. The collections share one lock, while each
 * snapshot's fields change under that snapshot's own async lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Autofac.Features.OwnedInstances;
using Nito.AsyncEx;
using SV2.Types;
using SV2Client.Internal;

namespace SV2Client
{
    /// <summary>
    /// The start of the SV2 client library: a caller creates one (one at a time), registers its progresses, adds units
    /// by address, as known units or through its background discovery provider, and disposes it when done.
    /// </summary>
    public sealed class UnitsMonitor : IUnitsMonitor
    {
        private static readonly ILogger Log = LoggerManager.GetLogger(typeof(UnitsMonitor));

        // Longest wait for the first answer of a unit added by address (unicast SSDP tries three times for about a second).
        private static readonly TimeSpan FirstContactTimeout = TimeSpan.FromSeconds(5);

        /// <summary>
        /// Guards snapshots, unitsHeldByExclusion and progresses; it is held only for short reads
        /// and writes, never across an await or a progress callback.
        /// </summary>
        private readonly object sync = new object();
        private readonly Dictionary<string, EditableUnitSnapshot> snapshots = new Dictionary<string, EditableUnitSnapshot>(); // by uuid
        /// <summary>
        /// Units refused or removed because an exclusion rule matched them, kept with their last
        /// data so ApplyExclusionRulesAsync can add them back once no rule matches.
        /// </summary>
        private readonly Dictionary<string, KnownUnit> unitsHeldByExclusion = new Dictionary<string, KnownUnit>(); // by uuid
        private readonly List<IProgress<UnitProgressSnapshot>> progresses = new List<IProgress<UnitProgressSnapshot>>();
        /// <summary>
        /// Written by the monitor and read only by ReadMonitoringQueueAsync; completing it in
        /// Dispose ends that reading loop.
        /// </summary>
        private readonly AsyncProducerConsumerQueue<MonitoringProgressInfo> monitoringQueue = new AsyncProducerConsumerQueue<MonitoringProgressInfo>();
        private readonly ContextAndPresenceMonitor monitor;
        private readonly Task monitoringQueueTask;
        private readonly ExcludedUnits exclusion;
        private readonly IBackgroundUnitDiscoveryProvider discoveryProvider;
        /// <summary>
        /// Set once by Dispose; AddUnitAsync checks it so that no unit is added afterwards.
        /// </summary>
        private bool isDisposed;

        /// <summary>
        /// Starts the library.
        /// </summary>
        /// <param name="credentials">Credentials given to the units' web services (and the password of the GarvevikController), or null.</param>
        /// <param name="discoveryProvider">The caller's background discovery, whose units are added as it reports them, or null.</param>
        public UnitsMonitor(Credentials credentials = null, IBackgroundUnitDiscoveryProvider discoveryProvider = null)
        {
            // Must come first: ContactAndAddUnitAsync resolves its clients from
            // IoCContainer.Instance, and Dispose disposes that same shared container.
            IoCContainer.Initialize(BuildContainer(credentials));

            // ExcludedUnits gets ApplyExclusionRulesAsync as its callback, so the monitored and
            // held units can be re-sorted against the rules.
            exclusion = new ExcludedUnits(ApplyExclusionRulesAsync);
            monitor = new ContextAndPresenceMonitor();
            // The monitor gets the queue it writes to, and the reading task starts before any unit
            // can be added, so no update waits unread.
            monitor.Initialize(monitoringQueue);
            monitoringQueueTask = Task.Run(ReadMonitoringQueueAsync);

            // With null credentials or a null password, the controller's password is the empty
            // string.
            GarvevikController = new GarvevikController(this) { Password = credentials?.Password ?? string.Empty };

            this.discoveryProvider = discoveryProvider;
            // Activated last, once the container, exclusion and monitor exist, because every unit
            // the provider reports goes straight to AddUnitAsync through DiscoveryProgress.
            discoveryProvider?.ActivateBackgroundMonitoring(new DiscoveryProgress(this));
        }

        /// <summary>
        /// Control of the Garvevik v1 units of this monitor.
        /// </summary>
        public GarvevikController GarvevikController { get; private set; }

        /// <summary>
        /// Copies the snapshot list under the lock and converts each entry outside it, so the array
        /// does not change with later adds or removals.
        /// </summary>
        public UnitSnapshot[] Units
        {
            get
            {
                List<EditableUnitSnapshot> units;
                lock (sync)
                {
                    units = snapshots.Values.ToList();
                }
                return units.Select(p => p.AsUnitSnapshot()).ToArray();
            }
        }

        public IExcludedUnits Exclusion
        {
            get { return exclusion; }
        }

        /// <summary>
        /// A null progress and a second registration of the same instance are ignored, so each
        /// instance gets each report once.
        /// </summary>
        public void RegisterProgress(IProgress<UnitProgressSnapshot> progress)
        {
            lock (sync)
            {
                if (progress != null && !progresses.Contains(progress))
                {
                    progresses.Add(progress);
                }
            }
        }

        public void UnregisterProgress(IProgress<UnitProgressSnapshot> progress)
        {
            lock (sync)
            {
                progresses.Remove(progress);
            }
        }

        [Obsolete("Use instead the method overload taking a UnitURI instead of a string URI")]
        public Task<bool> TryAddUnitAsync(string unitTypeUrn, Uri uri, CancellationToken cancelToken)
        {
            return TryAddUnitAsync(unitTypeUrn, new UnitUri(uri), cancelToken);
        }

        public async Task<bool> TryAddUnitAsync(string unitTypeUrn, UnitUri uri, CancellationToken cancelToken)
        {
            return (await ContactAndAddUnitAsync(unitTypeUrn, uri, cancelToken).ConfigureAwait(false)).Item2;
        }

        /// <summary>
        /// Item1 of ContactAndAddUnitAsync: FoundValidUnit even when the exclusion rules or the
        /// monitor kept the unit out, so it does not tell whether the unit was added.
        /// </summary>
        public async Task<UnitDiscoveryState> TryAddUnitWithOutcomeAsync(string unitTypeUrn, UnitUri uri, CancellationToken cancelToken)
        {
            return (await ContactAndAddUnitAsync(unitTypeUrn, uri, cancelToken).ConfigureAwait(false)).Item1;
        }

        /// <summary>
        /// The monitor stops watching the unit first; then the snapshot goes, and UnitRemoved is
        /// reported only if a snapshot existed.
        /// </summary>
        public async Task RemoveUnitAsync(string uuid, CancellationToken cancelToken)
        {
            await monitor.RemoveUnitAsync(uuid).ConfigureAwait(false);

            EditableUnitSnapshot snapshot;
            lock (sync)
            {
                if (snapshots.TryGetValue(uuid, out snapshot))
                {
                    snapshots.Remove(uuid);
                }
            }
            if (snapshot != null)
            {
                Report(snapshot, UnitSnapshotProgressType.UnitRemoved);
            }
        }

        /// <summary>
        /// Adds the units one after another, each awaited; passing the KnownUnit makes its
        /// capabilities, physical address and friendly name seed the new snapshot.
        /// </summary>
        public async Task AddKnownUnitsAsync(IEnumerable<KnownUnit> knownUnits)
        {
            foreach (KnownUnit knownUnit in knownUnits)
            {
                await AddUnitAsync(knownUnit.LatestUrn, knownUnit.Uuid, knownUnit.LastKnownUnitUri, AddUnitLabel.FromRestore, knownUnit).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Covers only the units in Units, so units held back by exclusion are not included; the
        /// result has the form AddKnownUnitsAsync takes.
        /// </summary>
        public KnownUnit[] GetKnownUnitsFromSnapshots()
        {
            return Units.Select(p => new KnownUnit(p.Urn, p.Uuid, p.UnitUri, p.PhysicalAddress, p.Capabilities, p.LastKnownFriendlyName)).ToArray();
        }

        /// <summary>
        /// A second call returns at once. Discovery stops first so no new units arrive, then the
        /// monitor stops writing; the queue is completed and awaited so the remaining updates reach
        /// the snapshots; the clients and container are disposed last.
        /// </summary>
        public void Dispose()
        {
            if (isDisposed)
            {
                return;
            }
            isDisposed = true;

            discoveryProvider?.DeactivateBackgroundMonitoring();
            monitor.Dispose();
            monitoringQueue.CompleteAdding();
            // Blocks until the reader has drained every item still queued, and each of them may
            // still be reported to the progresses.
            monitoringQueueTask.Wait();
            RestWebServiceClientServiceJson.DisposeClients();
            RestWebServiceClientServiceJsonHttp.DisposeClients();
            IoCContainer.Dispose();
        }

        /// <summary>
        /// Takes the context a unit answered to new settings (GarvevikController): the unit's snapshot is updated and the
        /// progresses see UnitSettingsApplied.
        /// </summary>
        /// <returns>The updated snapshot, or null when the unit is not monitored.</returns>
        internal async Task<EditableUnitSnapshot> NotifySettingsAppliedAsync(string uuid, UnitUri uri, object context)
        {
            EditableUnitSnapshot snapshot;
            lock (sync)
            {
                // A null uuid is looked up as the empty string, because a Dictionary throws on a
                // null key.
                snapshots.TryGetValue(uuid ?? string.Empty, out snapshot);
            }
            if (snapshot == null)
            {
                return null;
            }

            // Fields change under the snapshot's async lock, as in UpdateSnapshotAsync, so a
            // queued monitoring update cannot interleave; the report is sent after unlocking.
            await snapshot.LockAsync().ConfigureAwait(false);
            try
            {
                snapshot.Context = context;
                snapshot.IsPresent = true;
                snapshot.Responsiveness = UnitResponsiveness.Responsive;
            }
            finally
            {
                snapshot.Unlock();
            }
            Report(snapshot, UnitSnapshotProgressType.UnitSettingsApplied);
            return snapshot;
        }

        /// <summary>
        /// Each registration is a factory that picks its implementation from the "urn" named
        /// parameter given at resolve time; the credentials are captured by the REST client
        /// factory.
        /// </summary>
        private static IContainer BuildContainer(Credentials credentials)
        {
            ContainerBuilder builder = new ContainerBuilder();

            builder.Register<IUnitContactClient>((c, p) =>
            {
                string urn = p.Named<string>("urn");
                if (urn == UnitURN.Garvevik1)
                {
                    return new PingUnitContactClient(); // Garvevik v1 never has a UUID: its presence is its address answering.
                }
                if (urn == UnitURN.ZenreRaEn)
                {
                    return new UnicastSsdpUnitContactClient();
                }
                return new TcpUnitContactClient();
            });

            // A unit never seen before must tell its UUID: Garvevik v1 and ZenreRa units through unicast SSDP, the others over TCP.
            builder.Register<IUnitFirstContactClient>((c, p) =>
            {
                string urn = p.Named<string>("urn");
                if (urn == UnitURN.Garvevik1 || urn == UnitURN.ZenreRaEn)
                {
                    return new UnicastSsdpUnitContactClient();
                }
                return new TcpUnitContactClient();
            });

            builder.Register<IRestWebServiceClient>((c, p) =>
            {
                string urn = p.Named<string>("urn");
                // Uses the Primary part of the UnitUri as the client's base address.
                Uri uri = p.Named<UnitUri>("uri").Primary;
                // Garvevik v1 gets the protobuf client and every other URN gets the JSON one.
                RestWebServiceClientBase client = urn == UnitURN.Garvevik1
                    ? (RestWebServiceClientBase)new RestWebServiceClientServiceProtobuf(uri, null)
                    : new RestWebServiceClientServiceJson(uri, null);
                // With null credentials, the user name and password are null.
                client.UserName = credentials?.UserName;
                client.Password = credentials?.Password;
                return client;
            });

            builder.Register<IContextRetriever>((c, p) =>
            {
                string urn = p.Named<string>("urn");
                object retrieveContext = p.Named<object>("retrieveContext");
                // Resolves the REST client from the same container with the same urn and uri, so
                // the retriever gets that unit type's serializer and the credentials; for example,
                // SV2Dec gives a JSON client wrapped in SV2DecoderContextRetriever.
                IRestWebServiceClient client = c.Resolve<IRestWebServiceClient>(new NamedParameter("urn", urn), new NamedParameter("uri", p.Named<UnitUri>("uri")));
                if (urn == UnitURN.Garvevik1)
                {
                    return new GarvevikContextRetriever(client, retrieveContext);
                }
                if (urn == UnitURN.SV2Dec)
                {
                    return new SV2DecoderContextRetriever(client, retrieveContext);
                }
                if (urn == UnitURN.ZenreRaEn)
                {
                    return new ZenreRaContextRetriever(client, retrieveContext);
                }
                return new SV2ContextRetriever(client, retrieveContext);
            });

            return builder.Build();
        }

        /// <summary>
        /// Used by AddUnitAsync only when no KnownUnit is given. For example, ZenreRaEn gives
        /// CanEncode, and Garvevik1 or any unlisted URN gives Unknown.
        /// </summary>
        private static UnitCapabilities CapabilitiesOf(string urn)
        {
            if (urn == UnitURN.SV2Dec)
            {
                return UnitCapabilities.CanDecode;
            }
            if (urn == UnitURN.SV2 || urn == UnitURN.SV2v1 || urn == UnitURN.ZenreRaEn)
            {
                return UnitCapabilities.CanEncode;
            }
            return UnitCapabilities.Unknown;
        }

        // Asks the unit at the address for its UUID, then adds it. Item2 tells whether the unit was added.
        private async Task<Tuple<UnitDiscoveryState, bool>> ContactAndAddUnitAsync(string unitTypeUrn, UnitUri uri, CancellationToken cancelToken)
        {
            UnitPresenceEntry entry;
            // The first contact ends after FirstContactTimeout (5 s) or at the caller's
            // cancellation, whichever comes first; disposing the Owned client also disposes what
            // it owns.
            using (ILifetimeScope scope = IoCContainer.Instance.BeginLifetimeScope())
            using (Owned<IUnitFirstContactClient> client = scope.Resolve<Owned<IUnitFirstContactClient>>(new NamedParameter("urn", unitTypeUrn)))
            using (CancellationTokenSource timeoutCancelSource = new CancellationTokenSource(FirstContactTimeout))
            using (CancellationTokenSource linkedCancelSource = CancellationTokenSource.CreateLinkedTokenSource(cancelToken, timeoutCancelSource.Token))
            {
                entry = await client.Value.ContactUnitAsync(unitTypeUrn, uri, linkedCancelSource.Token).ConfigureAwait(false);
            }

            // An empty or blank UUID means no unit gave one, so this path never adds a unit.
            if (string.IsNullOrWhiteSpace(entry.Uuid))
            {
                // No unit answered: a ping tells whether a host holds the address all the same.
                using (CancellationTokenSource timeoutCancelSource = new CancellationTokenSource(FirstContactTimeout))
                using (CancellationTokenSource linkedCancelSource = CancellationTokenSource.CreateLinkedTokenSource(cancelToken, timeoutCancelSource.Token))
                {
                    UnitPresenceEntry ping = await new PingUnitContactClient().ContactUnitAsync(unitTypeUrn, uri, linkedCancelSource.Token).ConfigureAwait(false);
                    // The ping gets its own 5 s budget, separate from the first contact's.
                    return Tuple.Create(ping.PresentOnNetwork ? UnitDiscoveryState.NoUnitFoundButAddressInUse : UnitDiscoveryState.NoUnitFound, false);
                }
            }
            // A UUID came back but not PresentOnNetwork: a unit answered, but it is not of the
            // requested type.
            if (!entry.PresentOnNetwork)
            {
                return Tuple.Create(UnitDiscoveryState.FoundIncompatibleUnit, false); // a unit answered, of another type
            }
            // The unit's answer is trusted for its UUID, but the address the caller gave is the
            // one monitored.
            bool added = await AddUnitAsync(unitTypeUrn, entry.Uuid, uri, AddUnitLabel.FromAddUnit, null).ConfigureAwait(false);
            return Tuple.Create(UnitDiscoveryState.FoundValidUnit, added);
        }

        // Hands the unit to the monitor and makes its snapshot, unless an exclusion rule holds it back.
        private async Task<bool> AddUnitAsync(string urn, string uuid, UnitUri uri, AddUnitLabel label, KnownUnit knownUnit)
        {
            // Returns false without adding once the monitor is disposed.
            if (isDisposed)
            {
                return false;
            }
            // Without a KnownUnit, the capabilities are derived from the URN, and the physical
            // address and friendly name stay empty.
            KnownUnit unit = knownUnit ?? new KnownUnit(urn, uuid, uri, string.Empty, CapabilitiesOf(urn), string.Empty);
            // An excluded unit is held instead of added, replacing any held entry with the same
            // UUID, and the call returns false.
            if (exclusion.IsExcluded(uuid, uri))
            {
                Log.DebugFormat("{0}{1}[Monitoring]{1}{2}{1}Excluded unit not added ({3})", Log.GetCallSite("AddUnitAsync"), Log.Separator, uuid, label);
                lock (sync)
                {
                    unitsHeldByExclusion[uuid] = unit;
                }
                return false;
            }

            // The monitor decides whether the unit is accepted; on failure no snapshot is made and
            // false is returned.
            Result result = await monitor.AddUnitAsync(uuid, uri, urn).ConfigureAwait(false);
            Log.DebugFormat("{0}{1}[Monitoring]{1}{2}{1}Unit added ({3}): {4}", Log.GetCallSite("AddUnitAsync"), Log.Separator, uuid, label, result);
            if (!result.IsSuccess)
            {
                return false;
            }

            EditableUnitSnapshot snapshot;
            bool isNew = false;
            lock (sync)
            {
                // A snapshot is created only for a new UUID; it starts as not present with Unknown
                // responsiveness until the monitor reports.
                if (!snapshots.TryGetValue(uuid, out snapshot))
                {
                    snapshot = new EditableUnitSnapshot(urn, uuid, false, uri, UnitResponsiveness.Unknown, null, unit.Capabilities, null, null,
                        unit.PhysicalAddress, unit.LastKnownFriendlyName);
                    snapshots.Add(uuid, snapshot);
                    isNew = true;
                }
            }
            if (isNew)
            {
                Report(snapshot, UnitSnapshotProgressType.UnitAdded);
            }
            else if (result.Value != ResultValue.SuccessNoChange)
            {
                await snapshot.LockAsync().ConfigureAwait(false);
                snapshot.Uri = uri;
                snapshot.Unlock();
                Report(snapshot, UnitSnapshotProgressType.UnitChanged);
            }
            return true;
        }

        // Removes the monitored units that the rules now exclude, and adds back those that they no longer exclude.
        private async Task ApplyExclusionRulesAsync(CancellationToken cancelToken)
        {
            List<EditableUnitSnapshot> excluded;
            List<KnownUnit> restored;
            // Both lists are decided in one pass under the lock. Restored units leave the held set
            // before any await, so a run that overlaps this one does not pick them up again.
            lock (sync)
            {
                excluded = snapshots.Values.Where(p => exclusion.IsExcluded(p.Uuid, p.Uri)).ToList();
                restored = unitsHeldByExclusion.Values.Where(p => !exclusion.IsExcluded(p.Uuid, p.LastKnownUnitUri)).ToList();
                foreach (KnownUnit unit in restored)
                {
                    unitsHeldByExclusion.Remove(unit.Uuid);
                }
            }

            // Exclusions are applied first; each goes through RemoveUnitAsync so the progresses
            // see UnitRemoved, and it is then held with its snapshot's current data.
            foreach (EditableUnitSnapshot snapshot in excluded)
            {
                await RemoveUnitAsync(snapshot.Uuid, cancelToken).ConfigureAwait(false);
                lock (sync)
                {
                    unitsHeldByExclusion[snapshot.Uuid] = new KnownUnit(snapshot.Urn, snapshot.Uuid, snapshot.Uri, snapshot.PhysicalAddress,
                        snapshot.Capabilities, snapshot.LastKnownFriendlyName);
                }
            }
            // Restored units are added again, and AddUnitAsync checks the rules once more before
            // adding.
            foreach (KnownUnit unit in restored)
            {
                await AddUnitAsync(unit.LatestUrn, unit.Uuid, unit.LastKnownUnitUri, AddUnitLabel.BackFromExcluded, unit).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// The loop ends only when the queue has been completed and emptied.
        /// </summary>
        private async Task ReadMonitoringQueueAsync()
        {
            while (await monitoringQueue.OutputAvailableAsync().ConfigureAwait(false))
            {
                MonitoringProgressInfo info = await monitoringQueue.DequeueAsync().ConfigureAwait(false);
                try
                {
                    // An exception is logged for that item only, so one failed update does not
                    // stop the reader.
                    await UpdateSnapshotAsync(info).ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "ReadMonitoringQueueAsync");
                }
            }
        }

        // A presence change, or a new context or responsiveness, of a monitored unit.
        private async Task UpdateSnapshotAsync(MonitoringProgressInfo info)
        {
            EditableUnitSnapshot snapshot;
            lock (sync)
            {
                // An update for a UUID that is no longer monitored, for example after
                // RemoveUnitAsync, is dropped.
                snapshots.TryGetValue(info.Uuid, out snapshot);
            }
            if (snapshot == null)
            {
                return;
            }

            bool changed;
            await snapshot.LockAsync().ConfigureAwait(false);
            try
            {
                // A message carries either a presence change or a context and responsiveness.
                if (info.IsPresent.HasValue)
                {
                    // Example: a snapshot that was present receives IsPresent false; changed is
                    // true and responsiveness goes back to Unknown.
                    changed = snapshot.IsPresent != info.IsPresent.Value;
                    snapshot.IsPresent = info.IsPresent.Value;
                    if (!snapshot.IsPresent)
                    {
                        snapshot.Responsiveness = UnitResponsiveness.Unknown;
                    }
                }
                else
                {
                    // A context implies Responsive and present; without one, the given
                    // responsiveness is used, or Unknown when none is given. For example, a
                    // Responsive snapshot that gets neither becomes Unknown and is reported.
                    UnitResponsiveness responsiveness = info.Context != null ? UnitResponsiveness.Responsive : info.Responsiveness ?? UnitResponsiveness.Unknown;
                    // A new context counts as a change even when it equals the old one.
                    changed = info.Context != null || snapshot.Responsiveness != responsiveness;
                    if (info.Context != null)
                    {
                        snapshot.Context = info.Context;
                        snapshot.IsPresent = true;
                    }
                    snapshot.Responsiveness = responsiveness;
                }
            }
            finally
            {
                snapshot.Unlock();
            }
            if (changed)
            {
                Report(snapshot, UnitSnapshotProgressType.UnitChanged);
            }
        }

        /// <summary>
        /// The progress list is copied under the lock so that callbacks run without it; all targets
        /// share one UnitProgressSnapshot.
        /// </summary>
        private void Report(EditableUnitSnapshot snapshot, UnitSnapshotProgressType progressType)
        {
            List<IProgress<UnitProgressSnapshot>> targets;
            lock (sync)
            {
                targets = progresses.ToList();
            }
            UnitProgressSnapshot progressSnapshot = new UnitProgressSnapshot(snapshot.AsUnitSnapshot(), progressType);
            foreach (IProgress<UnitProgressSnapshot> progress in targets)
            {
                progress.Report(progressSnapshot);
            }
        }

        /// <summary>
        /// Runs detached from DiscoveryProgress.Report, where nothing awaits it, so any failure is
        /// only logged here.
        /// </summary>
        private async Task AddDiscoveredUnitAsync(UnitDiscoveryEntry entry)
        {
            try
            {
                await AddUnitAsync(entry.UnitTypeUrn, entry.Uuid, entry.Uri, AddUnitLabel.FromDiscovery, null).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "AddDiscoveredUnitAsync");
            }
        }

        // Receives the units that the caller's background discovery reports.
        private sealed class DiscoveryProgress : IProgress<UnitDiscoveryEntry>
        {
            private readonly UnitsMonitor owner;

            public DiscoveryProgress(UnitsMonitor owner)
            {
                this.owner = owner;
            }

            public void Report(UnitDiscoveryEntry value)
            {
                // Returns at once, so the provider does not wait for the add; several reports may
                // therefore be added concurrently and in any order.
                Task.Run(() => owner.AddDiscoveredUnitAsync(value));
            }
        }
    }
}
