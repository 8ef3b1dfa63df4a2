/*
 * Exercises UnitsMonitor across unit families: adding by URN and address, the discovery outcome at
 * an address, removal, handing known units to a new monitor, exclusion rules and their restore, a
 * background discovery provider, and responsiveness changes. Each unit is a StandInUnit on
 * 127.0.0.host with port 18000 + host, distinct per test. ProgressLog records every reported
 * snapshot, and WaitAsync polls it until a predicate matches or 20 seconds pass, since the monitor
 * reports asynchronously. Most tests first wait for PresentWithContext, a present snapshot of the
 * unit carrying its context.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using SV2Client;
using UnitStandIn;
using Xunit;

namespace SV2Client.Tests
{
    // IoCContainer is static: one UnitsMonitor at a time, so every test that starts one belongs to this collection.
    [CollectionDefinition("UnitsMonitor", DisableParallelization = true)]
    public class UnitsMonitorCollection
    {
    }

    [Collection("UnitsMonitor")]
    public class UnitsMonitorTests
    {
        /// <summary>
        /// Shorthand so every call passes a token that cannot be cancelled.
        /// </summary>
        private static readonly CancellationToken None = CancellationToken.None;

        /// <summary>
        /// Rows give the family, the host, the context type expected in the snapshot and whether to
        /// add through the obsolete Uri overload; only the Garvevik1 row does.
        /// </summary>
        [Theory]
        [InlineData("Garvevik1", 2, typeof(Garvevik.Types.ContextData), true)]
        [InlineData("SV2", 3, typeof(SV2.Types.Context), false)]
        [InlineData("SV2Dec", 4, typeof(SV2.Types.Decoder.Context), false)]
        [InlineData("ZenreRa", 5, typeof(Zenrera.Types.Context), false)]
        public async Task TryAddUnit_EachFamily_ReportsThePresentUnitWithItsContext(string family, int host, Type contextType, bool uriOverload)
        {
            using (var unit = StartUnit(family, host))
            using (var monitor = new UnitsMonitor())
            {
                var log = new ProgressLog();
                monitor.RegisterProgress(log);
#pragma warning disable CS0618 // the obsolete overload taking a Uri
                Assert.True(uriOverload
                    ? await monitor.TryAddUnitAsync(unit.Urn, unit.HttpUri, None)
                    : await monitor.TryAddUnitAsync(unit.Urn, UriOf(unit), None));
#pragma warning restore CS0618

                // UnitAdded is awaited first; the context may come in a later snapshot, hence the
                // second wait.
                await log.WaitAsync(p => p.ProgressType == UnitSnapshotProgressType.UnitAdded && p.Snapshot.Uuid == unit.Uuid);
                var snapshot = (await log.WaitAsync(PresentWithContext(unit))).Snapshot;
                Assert.IsType(contextType, snapshot.Context);
                Assert.Equal(UnitResponsiveness.Responsive, snapshot.Responsiveness);
                Assert.Equal(unit.Urn, Assert.Single(monitor.Units).Urn);

                // Cleared so only progress reported after the unit had its context is counted.
                log.Clear();
                await Task.Delay(2500); // the unit is polled again, its marks unchanged: nothing to report
                Assert.Equal(0, log.Count);
            }
        }

        [Theory]
        [InlineData(null, "198.51.100.1", UnitDiscoveryState.NoUnitFound)] // RFC 5737: no host holds it
        [InlineData(null, "127.0.0.13", UnitDiscoveryState.NoUnitFoundButAddressInUse)] // no unit, but the address answers ping
        [InlineData("closing", "127.0.0.17", UnitDiscoveryState.NoUnitFoundButAddressInUse)] // TCP 13000 closes without an answer
        [InlineData("SV2Dec", "127.0.0.14", UnitDiscoveryState.FoundIncompatibleUnit)] // a decoder answers the request for an encoder
        [InlineData("SV2", "127.0.0.15", UnitDiscoveryState.FoundValidUnit)]
        public async Task TryAddUnitWithOutcome_TellsWhatAnsweredAtTheAddress(string family, string address, UnitDiscoveryState expected)
        {
            int host = int.Parse(address.Split('.')[3]);
            // A using statement accepts null, so rows without a unit or a closing listener dispose
            // nothing there.
            using (var unit = family == null || family == "closing" ? null : StartUnit(family, host))
            using (var closing = family == "closing" ? CloseAfterTheRequest(address) : null)
            using (var monitor = new UnitsMonitor())
            {
                // Every row asks for SV2, so the SV2Dec row is an incompatible answer; WaitAsync
                // throws TimeoutException if the call runs past 30 seconds.
                var outcome = await monitor.TryAddUnitWithOutcomeAsync(UnitURN.SV2, new UnitUri($"http://{address}:{18000 + host}/"), None)
                    .WaitAsync(TimeSpan.FromSeconds(30));

                Assert.Equal(expected, outcome);
                // Only a valid unit ends up in monitor.Units.
                Assert.Equal(expected == UnitDiscoveryState.FoundValidUnit ? 1 : 0, monitor.Units.Length);
            }
        }

        [Fact]
        public async Task RemoveUnit_ReportsUnitRemovedAndDropsTheSnapshot()
        {
            using (var unit = StartUnit("SV2Dec", 6))
            using (var monitor = new UnitsMonitor())
            {
                var log = await AddAsync(monitor, unit);

                await monitor.RemoveUnitAsync(unit.Uuid, None);

                await log.WaitAsync(p => p.ProgressType == UnitSnapshotProgressType.UnitRemoved && p.Snapshot.Uuid == unit.Uuid);
                Assert.Empty(monitor.Units);
            }
        }

        [Fact]
        public async Task KnownUnits_TakenFromOneMonitor_AreMonitoredByTheNext()
        {
            using (var unit = StartUnit("SV2", 7))
            {
                // Taken before the first monitor is disposed, so the second monitor gets them as
                // plain data.
                KnownUnit[] known;
                using (var monitor = new UnitsMonitor())
                {
                    await AddAsync(monitor, unit);
                    known = monitor.GetKnownUnitsFromSnapshots();
                }

                var knownUnit = Assert.Single(known);
                Assert.Equal(unit.Uuid, knownUnit.Uuid);
                Assert.Equal(UnitURN.SV2, knownUnit.LatestUrn);
                Assert.Equal(UnitCapabilities.CanEncode, knownUnit.Capabilities);

                using (var monitor = new UnitsMonitor())
                {
                    var log = new ProgressLog();
                    monitor.RegisterProgress(log);
                    // The second monitor has no TryAddUnitAsync call: the known list alone must
                    // lead to a present snapshot with context.
                    await monitor.AddKnownUnitsAsync(known);

                    await log.WaitAsync(PresentWithContext(unit));
                    Assert.Equal(unit.Uuid, Assert.Single(monitor.GetKnownUnitsFromSnapshots()).Uuid);
                }
            }
        }

        [Theory]
        [InlineData("uuid", 8)]
        [InlineData("address", 9)]
        [InlineData("range", 10)]
        public async Task Exclusion_RemovesTheUnit_AndRestoreBringsItBack(string rule, int host)
        {
            using (var unit = StartUnit("SV2", host))
            using (var monitor = new UnitsMonitor())
            {
                var log = await AddAsync(monitor, unit);
                var exclusion = monitor.Exclusion;
                var range = $"127.0.0.{host - 1}-127.0.0.{host + 1}/24";

                await (rule == "uuid" ? exclusion.ExcludeUuidAsync(unit.Uuid, None)
                    : rule == "address" ? exclusion.ExcludeIpAddressAsync(unit.Address.ToString(), None)
                    : exclusion.ExcludeIpAddressRangeAsync(range, None));

                await log.WaitAsync(p => p.ProgressType == UnitSnapshotProgressType.UnitRemoved && p.Snapshot.Uuid == unit.Uuid);
                Assert.Empty(monitor.Units);
                // While excluded the unit cannot be added back.
                Assert.False(await monitor.TryAddUnitAsync(unit.Urn, UriOf(unit), None));
                // Exactly one rule must exist across the three lists, whichever kind was used.
                Assert.Single(exclusion.ExcludedUuids.Concat(exclusion.ExcludedAddresses).Concat(exclusion.ExcludedRanges));

                log.Clear();
                // The range rule is lifted through RestoreAllAsync; the uuid and address rules
                // through their own restore, which must return true.
                if (rule == "range")
                {
                    await exclusion.RestoreAllAsync(None);
                }
                else
                {
                    Assert.True(rule == "uuid" ? await exclusion.RestoreUuidAsync(unit.Uuid, None) : await exclusion.RestoreIpAddressAsync(unit.Address.ToString(), None));
                }

                await log.WaitAsync(p => p.ProgressType == UnitSnapshotProgressType.UnitAdded && p.Snapshot.Uuid == unit.Uuid);
                await log.WaitAsync(PresentWithContext(unit));
                Assert.Empty(exclusion.ExcludedUuids.Concat(exclusion.ExcludedAddresses).Concat(exclusion.ExcludedRanges));
            }
        }

        [Fact]
        public async Task DiscoveryProvider_UnitsItReportsAreAdded()
        {
            // Created outside the monitor so its Progress can still be checked after the monitor
            // is disposed.
            var discovery = new Discovery();
            using (var unit = StartUnit("ZenreRa", 11))
            using (var monitor = new UnitsMonitor(null, discovery))
            {
                var log = new ProgressLog();
                monitor.RegisterProgress(log);
                // Building the monitor with the provider activates background monitoring, handing
                // the provider its progress.
                Assert.NotNull(discovery.Progress);

                // Reporting an entry through that progress is how the provider feeds units to the
                // monitor.
                discovery.Progress.Report(new UnitDiscoveryEntry(unit.Urn, unit.Uuid, UriOf(unit)));

                await log.WaitAsync(PresentWithContext(unit));
                // Disposed here so deactivation can be checked; the using block disposes the
                // monitor a second time on exit.
                monitor.Dispose();
                Assert.Null(discovery.Progress);
            }
        }

        [Fact]
        public async Task UnitAnswering503_IsSlowToRespond_ThenResponsiveAgain()
        {
            using (var unit = StartUnit("SV2", 12))
            using (var monitor = new UnitsMonitor())
            {
                var log = await AddAsync(monitor, unit);

                log.Clear();
                // The unit keeps answering but is unavailable, which the monitor must report as
                // SlowToRespond rather than absent.
                unit.Unavailable = true;
                await log.WaitAsync(p => p.Snapshot.Uuid == unit.Uuid && p.Snapshot.Responsiveness == UnitResponsiveness.SlowToRespond);

                log.Clear();
                unit.Unavailable = false;
                // No uuid filter is needed since this monitor watches one unit; the context must
                // be present again.
                await log.WaitAsync(p => p.Snapshot.Responsiveness == UnitResponsiveness.Responsive && p.Snapshot.Context != null);
            }
        }

        [Fact]
        public async Task UnitGoingAway_IsReportedAbsent_ThenPresentWithContextWhenBack()
        {
            using (var monitor = new UnitsMonitor())
            {
                ProgressLog log;
                // The unit is disposed while the monitor keeps running, so the monitor loses it.
                using (var unit = StartUnit("SV2", 16))
                {
                    log = await AddAsync(monitor, unit);
                    log.Clear();
                }

                await log.WaitAsync(p => p.ProgressType == UnitSnapshotProgressType.UnitChanged && !p.Snapshot.IsPresent);
                log.Clear();
                // Restarted with the same family and host, so the uuid, address and port match the
                // monitored unit.
                using (var unit = StartUnit("SV2", 16))
                {
                    await log.WaitAsync(PresentWithContext(unit));
                }
            }
        }

        private static StandInUnit StartUnit(string family, int host)
        {
            var unit = new StandInUnit(StandInUnit.Families[family], $"uuid-{family}-{host}", $"127.0.0.{host}", 18000 + host);
            unit.Start();
            return unit;
        }

        // Takes the contact request on TCP 13000, then closes the connection before the length of an answer.
        private static TcpListener CloseAfterTheRequest(string address)
        {
            // Accepts one connection, reads up to 64 bytes of the request and disposes the client,
            // closing without an answer; the returned listener is stopped when the test's using
            // disposes it.
            var listener = new TcpListener(IPAddress.Parse(address), 13000);
            listener.Start();
            _ = Task.Run(async () =>
            {
                using (var client = await listener.AcceptTcpClientAsync())
                {
                    await client.GetStream().ReadAsync(new byte[64]);
                }
            });
            return listener;
        }

        /// <summary>
        /// Goes through the string form to build the UnitUri that the non-obsolete overloads take.
        /// </summary>
        private static UnitUri UriOf(StandInUnit unit) => new UnitUri(unit.HttpUri.ToString());

        private static Func<UnitProgressSnapshot, bool> PresentWithContext(StandInUnit unit) =>
            p => p.Snapshot.Uuid == unit.Uuid && p.Snapshot.IsPresent && p.Snapshot.Context != null;

        /// <summary>
        /// The log is registered before the add so no progress from it is missed, and the helper
        /// returns only once the unit has its context.
        /// </summary>
        private static async Task<ProgressLog> AddAsync(UnitsMonitor monitor, StandInUnit unit)
        {
            var log = new ProgressLog();
            monitor.RegisterProgress(log);
            Assert.True(await monitor.TryAddUnitAsync(unit.Urn, UriOf(unit), None));
            await log.WaitAsync(PresentWithContext(unit));
            return log;
        }

        /// <summary>
        /// Report arrives from monitor threads, so every access to the list takes its lock.
        /// </summary>
        private sealed class ProgressLog : IProgress<UnitProgressSnapshot>
        {
            private readonly List<UnitProgressSnapshot> reported = new List<UnitProgressSnapshot>();

            public void Report(UnitProgressSnapshot value)
            {
                lock (reported) { reported.Add(value); }
            }

            public int Count
            {
                get { lock (reported) { return reported.Count; } }
            }

            public void Clear()
            {
                lock (reported) { reported.Clear(); }
            }

            public async Task<UnitProgressSnapshot> WaitAsync(Func<UnitProgressSnapshot, bool> match)
            {
                // Polls every 50 ms for up to 20 seconds, with the lock released during each
                // delay; any entry since the last Clear can match, not only new ones.
                for (var watch = Stopwatch.StartNew(); watch.Elapsed < TimeSpan.FromSeconds(20); await Task.Delay(50))
                {
                    lock (reported)
                    {
                        var found = reported.FirstOrDefault(match);
                        if (found != null)
                        {
                            return found;
                        }
                    }
                }

                throw new TimeoutException("No such progress was reported");
            }
        }

        /// <summary>
        /// Keeps the progress given on activation so the test can report entries through it, and
        /// drops it on deactivation.
        /// </summary>
        private sealed class Discovery : IBackgroundUnitDiscoveryProvider
        {
            public IProgress<UnitDiscoveryEntry> Progress { get; private set; }

            public void ActivateBackgroundMonitoring(IProgress<UnitDiscoveryEntry> progress) => Progress = progress;

            public void DeactivateBackgroundMonitoring() => Progress = null;
        }
    }
}
