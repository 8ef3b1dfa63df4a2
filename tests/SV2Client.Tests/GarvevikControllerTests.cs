/*
 * Drives each GarvevikController operation of a UnitsMonitor against a StandInUnit on its own
 * loopback address, then checks what the controller returns and what the unit now holds. StartUnit
 * starts the unit, and StartMonitorAsync builds a monitor whose credentials carry the unit's
 * current password, optionally adding the unit so snapshots exist. UriOf turns the unit's address
 * into the UnitUri the calls take. Tests that check snapshot updates attach a Recorder before the
 * call, because progress is only captured from registration on. The class shares the
 * "UnitsMonitor" collection, so it never runs in parallel with the other monitor tests.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Garvevik.Types;
using SV2Client;
using UnitStandIn;
using Xunit;

namespace SV2Client.Tests
{
    // Garvevik control through UnitsMonitor.GarvevikController against the stand-in unit (127.0.0.20-29; UnitsMonitorTests use .2-.16).
    [Collection("UnitsMonitor")]
    public class GarvevikControllerTests
    {
        /// <summary>
        /// Shorthand so every call passes a token that cannot be cancelled.
        /// </summary>
        private static readonly CancellationToken None = CancellationToken.None;

        /// <summary>
        /// Rows are the monitor's password (null for no credentials at all), the password given to
        /// the call (null picks the overload without one) and the expected verdict. For example, in
        /// the second row the monitor holds "admin", the call sends "wrong", and the privileges
        /// come back with IsAdmin false; in the last row both are null and the privileges
        /// themselves are null.
        /// </summary>
        [Theory]
        [InlineData("admin", null, true)] // the monitor's password
        [InlineData("admin", "wrong", false)] // the overload taking a password: 401
        [InlineData(null, "admin", true)] // the overload taking a password, none set on the monitor
        [InlineData(null, null, null)] // no password set
        public async Task GetUserPrivileges_AdminWithThePassword_NotAdminWhenRefused_NullWithoutPassword(string password, string givenPassword, bool? isAdmin)
        {
            using (var unit = StartUnit(20))
            using (var monitor = new UnitsMonitor(password == null ? null : new Credentials { UserName = "admin", Password = password }))
            {
                var controller = monitor.GarvevikController;
                var privileges = givenPassword == null
                    ? await controller.GetUserPrivilegesAsync(unit.Uuid, UriOf(unit), None)
                    : await controller.GetUserPrivilegesAsync(unit.Uuid, UriOf(unit), givenPassword, None);

                // The null-conditional lets the last row compare null with null; in every row
                // IsAuthorized is expected to match IsAdmin.
                Assert.Equal(isAdmin, privileges?.IsAdmin);
                Assert.Equal(isAdmin, privileges?.IsAuthorized);
            }
        }

        [Fact]
        public async Task SetSettings_UnitKeepsThem_SnapshotUpdatedWithSettingsApplied_FailureHasNoSnapshot()
        {
            using (var unit = StartUnit(21))
            using (var monitor = await StartMonitorAsync(unit))
            {
                // Registered before SetSettingsAsync so the UnitSettingsApplied progress that the
                // call causes is in the queue.
                var progresses = Record(monitor);
                var result = await monitor.GarvevikController.SetSettingsAsync(unit.Uuid, UriOf(unit), new EncoderSettingsData { FriendlyName = "Renamed" }, None);

                // Item1 holds the result collection and Item2 the updated snapshot; the next lines
                // check the new name in the unit, the returned snapshot, a progress and
                // monitor.Units.
                Assert.True(result.Item1.IsCompleteSuccess());
                Assert.Equal("Renamed", unit.Context.Settings.FriendlyName);
                Assert.Equal("Renamed", ((ContextData)result.Item2.Context).Settings.FriendlyName);
                Assert.Contains(progresses, p => p.ProgressType == UnitSnapshotProgressType.UnitSettingsApplied && ((ContextData)p.Snapshot.Context).Settings.FriendlyName == "Renamed");
                Assert.Equal("Renamed", ((ContextData)Assert.Single(monitor.Units).Context).Settings.FriendlyName);

#pragma warning disable CS0618 // the obsolete overload taking a Uri forwards to the one taking a UnitUri
                var failure = await monitor.GarvevikController.SetSettingsAsync(unit.Uuid, unit.HttpUri, null, None);
#pragma warning restore CS0618
                // With null settings the call yields exactly one result, an Error, and no
                // snapshot.
                Assert.Equal(ResultValue.Error, Assert.Single(failure.Item1).Value);
                Assert.Null(failure.Item2);
            }
        }

        [Fact]
        public async Task GetDefaultSettings_TheUnitsDefaults_NullWithAWarningWhenRefused()
        {
            using (var unit = StartUnit(22))
            using (var monitor = await StartMonitorAsync(unit, add: false))
            {
                unit.DefaultSettings = new EncoderSettingsData { FriendlyName = "Factory name" };
                var defaults = await monitor.GarvevikController.GetDefaultSettingsAsync(unit.Uuid, UriOf(unit), None);
                Assert.Equal("Factory name", Assert.IsType<EncoderSettingsData>(defaults).FriendlyName);

                // The monitor still holds the password it was built with, so from here the unit
                // refuses its requests.
                unit.Password = "changed elsewhere";
                var writer = new StringWriter();
                var listener = new TextWriterTraceListener(writer);
                // The level is saved so the finally block restores it and the listener is removed,
                // keeping later tests from logging into this writer or at this level.
                var level = LoggerManager.LogLevel;
                Trace.Listeners.Add(listener);
                try
                {
                    // At Warning level the refusal is written to Trace, which the listener copies
                    // into writer.
                    LoggerManager.LogLevel = LogLevel.Warning;
                    Assert.Null(await monitor.GarvevikController.GetDefaultSettingsAsync(unit.Uuid, UriOf(unit), None));
                }
                finally
                {
                    LoggerManager.LogLevel = level;
                    Trace.Listeners.Remove(listener);
                }

                // Flushed so any buffered text reaches writer before it is read.
                listener.Flush();
                Assert.Contains($"WARN | SV2Client.GarvevikController | GetDefaultSettingsAsync | GetDefaultSettingsAsync: User wasn't granted permission to do this operation on device {unit.Uuid} at 127.0.0.22.", writer.ToString());
            }
        }

        [Fact]
        public async Task Reboot_TheUnitsResult_WebServiceCallFailedWhenUnreachable()
        {
            using (var unit = StartUnit(23))
            using (var monitor = await StartMonitorAsync(unit, add: false))
            {
                var result = await monitor.GarvevikController.RebootAsync(unit.Uuid, UriOf(unit), None);
                Assert.True(result.IsSuccess);
                Assert.Equal(ResultSource.Reboot, result.Source);
                // The unit counts reboot requests it receives, so 1 shows exactly one request
                // arrived.
                Assert.Equal(1, unit.RebootCount);

                var failed = await monitor.GarvevikController.RebootAsync(unit.Uuid, new UnitUri("http://127.0.0.29:18129/"), None); // nothing listens there
                // An unreachable address is reported as a result value rather than an exception,
                // still tagged with Reboot as its source.
                Assert.Equal(ResultValue.WebServiceCallFailed, failed.Value);
                Assert.Equal(ResultSource.Reboot, failed.Source);
            }
        }

        [Fact]
        public async Task ForceReboot_ChecksItsArguments_ThenTheMagicPacketReachesPort9()
        {
            var uri = new UnitUri("http://127.0.0.24:18124/");
            using (var listener = new UdpClient(new IPEndPoint(IPAddress.Parse("127.0.0.24"), 9)))
            using (var monitor = new UnitsMonitor(new Credentials { UserName = "admin", Password = "admin" }))
            {
                var controller = monitor.GarvevikController;
                // Each argument is checked on its own: a blank MAC address, a null uri and an
                // empty uuid each throw ArgumentException.
                await Assert.ThrowsAsync<ArgumentException>(() => controller.ForceRebootAsync(" ", uri, "uuid"));
                await Assert.ThrowsAsync<ArgumentException>(() => controller.ForceRebootAsync("01-23-45-67-89-AB", null, "uuid"));
                await Assert.ThrowsAsync<ArgumentException>(() => controller.ForceRebootAsync("01-23-45-67-89-AB", uri, ""));

                // The receive is started before the send; WhenAny with a 5000 ms delay bounds the
                // wait, and Assert.Same fails if the delay finishes first.
                var receive = listener.ReceiveAsync();
                await controller.ForceRebootAsync("01-23-45-67-89-AB", uri, "uuid");

                Assert.Same(receive, await Task.WhenAny(receive, Task.Delay(5000)));
                var mac = new byte[] { 0x01, 0x23, 0x45, 0x67, 0x89, 0xAB };
                // The Wake-on-LAN magic packet: 6 bytes of 255 followed by the 6-byte MAC address
                // repeated 16 times, 102 bytes in all.
                Assert.Equal(Enumerable.Repeat((byte)255, 6).Concat(Enumerable.Repeat(mac, 16).SelectMany(b => b)), (await receive).Buffer);
            }
        }

        [Theory]
        [InlineData("first")]
        [InlineData("monitor")]
        [InlineData("given")]
        public async Task ChangePassword_TheUnitTakesTheNewOne_AndRefusesTheOld(string way)
        {
            using (var unit = StartUnit(25))
            using (var monitor = await StartMonitorAsync(unit, add: false))
            {
                var controller = monitor.GarvevikController;
                // way sets the unit's current password and the matching call: "first" uses
                // SetFirstDevicePassword on a unit holding "FACTORY_DEFAULT_PASSWORD", "monitor"
                // relies on the password the call does not take, and "given" passes "current"
                // explicitly.
                var old = unit.Password = way == "first" ? "FACTORY_DEFAULT_PASSWORD" : way == "monitor" ? "admin" : "current";
                var result = way == "first" ? await controller.SetFirstDevicePassword(unit.Uuid, UriOf(unit), "n3w", None)
                    : way == "monitor" ? await controller.ChangeDevicePasswordAsync(unit.Uuid, UriOf(unit), "n3w", None)
                    : await controller.ChangeDevicePasswordAsync(unit.Uuid, UriOf(unit), "current", "n3w", None);

                Assert.True(result.IsSuccess);
                Assert.Equal("n3w", unit.Password);
                // The old password must now yield a non-admin answer and the new one an admin
                // answer, proving the unit switched.
                Assert.False((await controller.GetUserPrivilegesAsync(unit.Uuid, UriOf(unit), old, None)).IsAdmin);
                Assert.True((await controller.GetUserPrivilegesAsync(unit.Uuid, UriOf(unit), "n3w", None)).IsAdmin);
            }
        }

        [Fact]
        public async Task FileUpload_EndTakesTheKeyOfBegin_AndDeleteFailsafeFiles_ContextReachesTheSnapshot()
        {
            using (var unit = StartUnit(26))
            using (var monitor = await StartMonitorAsync(unit))
            {
                var controller = monitor.GarvevikController;
                var progresses = Record(monitor);
                // Item2 is the session key, which must equal the one the unit handed out.
                var begun = await controller.BeginFileUploadAsync(unit.Uuid, UriOf(unit), None);
                Assert.True(begun.Item1.IsCompleteSuccess());
                Assert.Equal(unit.UploadSessionKey, begun.Item2);

                Assert.True((await controller.EndFileUploadAsync(unit.Uuid, UriOf(unit), begun.Item2, None)).IsCompleteSuccess());
                // Ending the upload with that key clears the unit's session key.
                Assert.Null(unit.UploadSessionKey);
                AssertSettingsApplied(progresses, unit);

                // Deleting failsafe files also updates the snapshot with the context the unit
                // answered, checked by the same mark comparison.
                Assert.True((await controller.DeleteFailsafeFilesAsync(unit.Uuid, UriOf(unit), None)).IsCompleteSuccess());
                AssertSettingsApplied(progresses, unit);
            }
        }

        [Fact]
        public async Task SetTime_TheUnitHoldsTheTimeSent()
        {
            using (var unit = StartUnit(27))
            using (var monitor = await StartMonitorAsync(unit, add: false))
            {
                // Millisecond 7 is set so the check shows sub-second precision is carried to the
                // unit.
                var time = new SystemTime(new DateTime(2031, 2, 3, 4, 5, 6, 7));
                Assert.True((await monitor.GarvevikController.SetUserDefinedDateTimeAsync(unit.Uuid, UriOf(unit), time, None)).IsSuccess);
                Assert.Equal(time, unit.Context.General.Time);

                // The lower bound is one second early to absorb clock differences; the upper bound
                // is read after the call returns.
                var before = DateTime.Now.AddSeconds(-1);
                Assert.True((await monitor.GarvevikController.SetCurrentDateTimeToDeviceAsync(unit.Uuid, UriOf(unit), None)).IsSuccess);
                var held = unit.Context.General.Time;
                // A DateTime is rebuilt from the held fields so InRange can compare it with local
                // times.
                var heldTime = new DateTime(held.Year, held.Month, held.Day, held.Hour, held.Minute, held.Second, held.Millisecond);
                Assert.InRange(heldTime, before, DateTime.Now);
            }
        }

        private static StandInUnit StartUnit(int host)
        {
            var unit = new StandInUnit(UnitURN.Garvevik1, $"uuid-garvevik-{host}", $"127.0.0.{host}", 18100 + host);
            unit.Start();
            return unit;
        }

        /// <summary>
        /// Goes through the string form to build the UnitUri that the non-obsolete overloads take.
        /// </summary>
        private static UnitUri UriOf(StandInUnit unit) => new UnitUri(unit.HttpUri.ToString());

        /// <summary>
        /// The credentials take the unit's password as it is now; when add is false the
        /// short-circuit skips TryAddUnitAsync, and when true the add must succeed.
        /// </summary>
        private static async Task<UnitsMonitor> StartMonitorAsync(StandInUnit unit, bool add = true)
        {
            var monitor = new UnitsMonitor(new Credentials { UserName = "admin", Password = unit.Password });
            Assert.True(!add || await monitor.TryAddUnitAsync(unit.Urn, UriOf(unit), None));
            return monitor;
        }

        private static Recorder Record(UnitsMonitor monitor)
        {
            var recorder = new Recorder();
            monitor.RegisterProgress(recorder);
            return recorder;
        }

        // The context the unit answered reached the snapshot, and the progresses saw UnitSettingsApplied.
        private static void AssertSettingsApplied(Recorder progresses, StandInUnit unit)
        {
            // The mark is read from the unit after the call, so a matching UnitSettingsApplied
            // progress shows the context the unit answered reached the snapshot.
            var mark = unit.Context.General.SettingsMark;
            Assert.Contains(progresses, p => p.ProgressType == UnitSnapshotProgressType.UnitSettingsApplied && ((ContextData)p.Snapshot.Context).General.SettingsMark == mark);
        }

        /// <summary>
        /// A ConcurrentQueue, so Report can enqueue from monitor threads while Assert.Contains
        /// enumerates it.
        /// </summary>
        private sealed class Recorder : ConcurrentQueue<UnitProgressSnapshot>, IProgress<UnitProgressSnapshot>
        {
            public void Report(UnitProgressSnapshot value) => Enqueue(value);
        }
    }
}
