/*
 * Round-trips Garvevik request responses through protobuf-net and checks that the fields the
 * controller reads come back intact, including Result subclasses and their inner results inside a
 * ResultCollection. RoundTrip serializes into a MemoryStream, rewinds it and deserializes.
 * Settings and Results build non-default values, so equality after the trip shows data was
 * carried. AssertSameResults compares element by element on text, runtime type and inner type. The
 * remaining tests check the ResultCollection verdict methods and how Filter and FilterOut split a
 * collection by source, including nested sources.
 */
using System.IO;
using System.Linq;
using Garvevik.Types;
using Garvevik.WebServiceModel;
using ProtoBuf;
using Xunit;

namespace SV2Client.Tests
{
    public class GarvevikModelTests
    {
        /// <summary>
        /// Position is reset because Serialize leaves the stream at its end, where deserializing
        /// would read no data.
        /// </summary>
        private static T RoundTrip<T>(T value)
        {
            using (var stream = new MemoryStream())
            {
                Serializer.Serialize(stream, value);
                stream.Position = 0;
                return Serializer.Deserialize<T>(stream);
            }
        }

        /// <summary>
        /// Multicast and EncodingData are assigned into directly, so the constructor already
        /// creates them; every value differs from its default so a lost field shows up as
        /// inequality.
        /// </summary>
        private static EncoderSettingsData Settings()
        {
            var settings = new EncoderSettingsData { FriendlyName = "unit-1", DefaultBitmapPath = "/bitmap.png", HdmiInEdid = new byte[] { 0, 255, 1 } };
            settings.Multicast.MulticastIPAddress = "239.0.0.1";
            settings.Multicast.MulticastTimeToLive = 16;
            settings.EncodingData.TargetBitrate = 4000;
            settings.EncodingData.FrameSize = new Size { Width = 1920, Height = 1080 };
            return settings;
        }

        /// <summary>
        /// One plain success and a DeviceResult wrapping a LowLevelResult, so the collection is not
        /// a complete success and exercises nested subclasses.
        /// </summary>
        private static ResultCollection Results()
        {
            var lowLevel = new LowLevelResult("SN1", (LowLevelErrorCode)7, ResultSource.Reboot);
            return new ResultCollection
            {
                new Result(ResultValue.Success, ResultSource.Uninitialized),
                ResultHelper.NestInDeviceResult(lowLevel, ResultSource.Uninitialized),
            };
        }

        /// <summary>
        /// Types are compared as well as text, so a subclass that comes back as plain Result fails
        /// even when its text matches.
        /// </summary>
        private static void AssertSameResults(ResultCollection expected, ResultCollection actual)
        {
            Assert.Equal(expected.Select(r => r.ToString()), actual.Select(r => r.ToString()));
            Assert.Equal(expected.Select(r => r.GetType()), actual.Select(r => r.GetType()));
            Assert.Equal(expected.Select(r => r.InnerResult?.GetType()), actual.Select(r => r.InnerResult?.GetType()));
        }

        [Fact]
        public void ResponsesReadByTheControllerSurviveProtobuf()
        {
            Assert.Equal(UserRole.Administrator, RoundTrip(new GetUserRoleRequestResponse { Role = UserRole.Administrator }).Role);
            // An answer without a role must not grant the administrator privileges.
            Assert.NotEqual(UserRole.Administrator, RoundTrip(new GetUserRoleRequestResponse()).Role);

            var set = new SetSettingsRequestResponse { Results = Results() };
            set.ContextData.Settings = Settings();
            // Time is set so the SystemTime inside the general context is round-tripped too.
            set.ContextData.General.Time = new SystemTime(new System.DateTime(2026, 12, 10, 18, 30, 5, 250));
            var setBack = RoundTrip(set);
            AssertSameResults(set.Results, setBack.Results);
            Assert.IsType<EncoderSettingsData>(setBack.ContextData.Settings);
            Assert.Equal(set.ContextData.Settings, setBack.ContextData.Settings);
            Assert.Equal(set.ContextData.General.Time, setBack.ContextData.General.Time);
            // False because the nested low-level result is not a success.
            Assert.False(setBack.Results.IsCompleteSuccess());

            var defaults = RoundTrip(new GetDeviceSettingsRequestResponse { Settings = Settings(), Result = new DeviceResult("SN1", ResultValue.Success, ResultSource.Reboot) });
            Assert.Equal(Settings(), defaults.Settings);
            // Guards against an Equals that treats any two settings as equal, which would make the
            // check above prove nothing; DeviceInfoData gets the same check below.
            Assert.NotEqual(new EncoderSettingsData(), defaults.Settings);
            var deviceResult = Assert.IsType<DeviceResult>(defaults.Result);
            Assert.Equal("SN1", deviceResult.SerialNumber);
            Assert.True(deviceResult.IsSuccess);
            Assert.Equal(ResultSource.Reboot, deviceResult.Source);

            var begin = RoundTrip(new BeginFileUploadResponse { SessionKey = "key-1", Results = Results() });
            Assert.Equal("key-1", begin.SessionKey);
            AssertSameResults(Results(), begin.Results);

            var end = new EndFileUploadResponse { Results = Results(), ContextData = new ContextData { Settings = Settings() } };
            var endBack = RoundTrip(end);
            AssertSameResults(end.Results, endBack.Results);
            Assert.Equal(end.ContextData.Settings, endBack.ContextData.Settings);
            Assert.NotEqual(new DeviceInfoData { DeviceType = SV2.Types.DeviceType.Encoder }, new DeviceInfoData());

            var deleted = RoundTrip(new DeleteFilesResponse { Results = Results() });
            AssertSameResults(Results(), deleted.Results);

            // Reboot and password change answer a bare Result, which may be a subclass.
            var failed = RoundTrip<Result>(new Result(ResultValue.WebServiceCallFailed, ResultSource.Reboot, "unreachable"));
            // The text form is "Value (from Source): message".
            Assert.Equal("WebServiceCallFailed (from Reboot): unreachable", failed.ToString());
            // Result converts to bool, giving false for this failure.
            Assert.False(failed);
            // Last() is the DeviceResult; deserialized as Result it must come back as that
            // subclass, still holding its LowLevelResult.
            var nested = RoundTrip<Result>(Results().Last());
            Assert.IsType<DeviceResult>(nested);
            Assert.Equal(ResultValue.LowLevelError, nested.Value);
            Assert.Equal((LowLevelErrorCode)7, Assert.IsType<LowLevelResult>(nested.InnerResult).Error);
        }

        /// <summary>
        /// Rows give counts of successes and failures and the expected verdicts. For (1, 1) a
        /// success is present but the collection is neither a complete success nor a total failure;
        /// for (0, 0) the empty collection reports all three verdicts true.
        /// </summary>
        [Theory]
        [InlineData(0, 0, true, true, true)]
        [InlineData(2, 0, true, true, false)]
        [InlineData(1, 1, true, false, false)]
        [InlineData(0, 2, false, false, true)]
        public void CollectionVerdicts(int successes, int failures, bool successPresent, bool completeSuccess, bool totalFailure)
        {
            var results = new ResultCollection();
            // Repeat adds the same instance several times, enough for verdicts that only look at
            // values.
            results.AddRange(Enumerable.Repeat(new Result(ResultValue.Success, ResultSource.Reboot), successes));
            results.AddRange(Enumerable.Repeat(new Result(ResultValue.Error, ResultSource.Reboot), failures));

            Assert.Equal(successPresent, results.IsSuccessPresent());
            Assert.Equal(completeSuccess, results.IsCompleteSuccess());
            Assert.Equal(totalFailure, results.IsTotalFailure());
            Assert.Equal(failures > 0, results.IsFailurePresent());
        }

        [Fact]
        public void FilterAndFilterOutSplitTheCollection()
        {
            var plainReboot = new Result(ResultValue.Success, ResultSource.Reboot);
            // The outer result has source Reboot and wraps a DeviceResult whose source is
            // Uninitialized.
            var nestedReboot = ResultHelper.NestInDeviceResult(new DeviceResult("SN1", ResultValue.Error, ResultSource.Uninitialized), ResultSource.Reboot);
            var other = new Result(ResultValue.Success, ResultSource.Uninitialized);
            var results = new ResultCollection { plainReboot, nestedReboot, other };

            // One source matches the outer source only, so both Reboot results are picked whatever
            // they wrap.
            Assert.Equal(new Result[] { plainReboot, nestedReboot }, results.Filter(ResultSource.Reboot));
            Assert.Equal(new Result[] { other }, results.FilterOut(ResultSource.Reboot));
            // An empty source list filters everything out; a null list removes nothing, leaving
            // all 3.
            Assert.Empty(results.Filter(new ResultSource[0]));
            Assert.Equal(3, results.FilterOut((ResultSource[])null).Count);

            // Two sources match an outer and an inner source in that order: only nestedReboot has
            // Reboot around Uninitialized, and plainReboot has no inner result to match.
            Assert.Equal(new Result[] { nestedReboot }, results.Filter(ResultSource.Reboot, ResultSource.Uninitialized));
            Assert.Equal(new Result[] { plainReboot, other }, results.FilterOut(ResultSource.Reboot, ResultSource.Uninitialized));
            // No result has a Reboot inside a Reboot, so Filter finds none and FilterOut keeps all
            // 3.
            Assert.Empty(results.Filter(ResultSource.Reboot, ResultSource.Reboot));
            Assert.Equal(3, results.FilterOut(ResultSource.Reboot, ResultSource.Reboot).Count);

            // Nesting lifts the inner Error value and serial number to the outer result.
            Assert.Equal(ResultValue.Error, nestedReboot.Value);
            Assert.Equal("SN1", nestedReboot.SerialNumber);
            // Equal text after DeepClone shows the clone keeps the nested cause.
            Assert.Equal(nestedReboot.ToString(), nestedReboot.DeepClone().ToString()); // with its cause
            // LowLevelErrorCode.Success becomes a successful result, and nesting it again in a
            // DeviceResult keeps Success.
            var lowLevel = ResultHelper.NestInLowLevelResult(new LowLevelResult("SN2", LowLevelErrorCode.Success, ResultSource.Uninitialized), ResultSource.Reboot);
            Assert.True(lowLevel.IsSuccess);
            Assert.Equal(ResultSource.Uninitialized, lowLevel.InnerResult.Source);
            Assert.Equal(ResultValue.Success, ResultHelper.NestInDeviceResult(lowLevel, ResultSource.Reboot).Value);
        }
    }
}
