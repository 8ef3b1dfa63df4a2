/*
 * Unit tests for the SV2 decoder model. Most tests start from one small valid pipeline built by
 * ValidPipeline, change one thing, and check what Validate, Prune or PipelineEqualityComparer then
 * report. The remaining tests cover context caching driven by the mark map (UpdateFrom,
 * NeedUpdate, UpdateFromAndFillResponse, Log), how NetReceiver builds its URIs, how a
 * PipelineViolationsException is turned into a response status, and a JSON round trip of a
 * context. Each test builds its own objects, so no state is shared between tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ServiceStack.Text;
using SV2.Types.Decoder;
using SV2.Types.Decoder.ContextDetails;
using SV2.Types.Decoder.Extensions;
using SV2.Types.Decoder.SettingsDetails;
using SV2.Types.Decoder.SettingsDetails.Types;
using Xunit;
using IModule = SV2.Types.IModule;
using LogMessage = SV2.Types.LogMessage;

namespace SV2Client.Tests
{
    public class DecoderModelTests
    {
        // NetReceiver<RTSP> -> Decoder -> VideoPanel -> VideoLayout -> LocalVideoOut(0), Decoder -> LocalAudioOut(0)
        private static Pipeline ValidPipeline()
        {
            // The receiver comes from Create with RTSP settings. The six modules here are the base
            // that the later counts of 7 build on: six plus one added module.
            var receiver = NetReceiver<NetReceiverSettingsRTSP>.Create(new NetReceiverSettingsRTSP { Uri = new Uri("rtsp://127.0.0.1/live") });
            var decoder = new Decoder();
            var panel = new VideoPanel();
            var layout = new VideoLayout();
            var videoOut = new LocalVideoOut();
            var audioOut = new LocalAudioOut();
            var pipeline = new Pipeline();
            // Every connected module is listed here. The "unlisted" case shows that Validate
            // reports a connected module that is missing from this list.
            pipeline.Modules.AddRange(new IModule[] { receiver, decoder, panel, layout, videoOut, audioOut });
            // Connect records each link on both modules. The "oneway" case clears only
            // VideoLayout.Outs, and Validate then reports a non-reciprocal connection.
            pipeline.Connect(receiver, decoder);
            pipeline.Connect(decoder, panel);
            pipeline.Connect(panel, layout);
            pipeline.Connect(layout, videoOut);
            // The decoder has two outputs: video to the panel and audio to LocalAudioOut index 0.
            // That audio output is paired with the LocalVideoOut at index 0, which is why Prune
            // keeps it.
            pipeline.Connect(decoder, audioOut);
            return pipeline;
        }

        /// <summary>
        /// Adds one LocalAudioOut at outputIndex, fed by the pipeline's only Decoder. Single throws
        /// if the pipeline holds no decoder or more than one.
        /// </summary>
        private static LocalAudioOut AddAudioOut(Pipeline pipeline, int outputIndex)
        {
            var audioOut = new LocalAudioOut();
            audioOut.Settings.OutputIndex = outputIndex;
            pipeline.Modules.Add(audioOut);
            pipeline.Connect(pipeline.Modules.OfType<Decoder>().Single(), audioOut);
            return audioOut;
        }

        [Fact]
        public void Validate_AcceptsAValidDecoderPipeline()
        {
            // Validate yields the violations it finds, so an empty result means the untouched
            // pipeline breaks no rule.
            Assert.Empty(ValidPipeline().Validate());
        }

        /// <summary>
        /// Each row names one fault to inject into the valid pipeline and the message Validate must
        /// report for it. The layout row takes its text from a constant of PipelineExtensions.
        /// </summary>
        [Theory]
        [InlineData("duplicate", "All modules part of a pipeline must have unique ModuleID properties")]
        [InlineData("unlisted", "All modules referenced in the pipeline modules are listed in the pipeline module list")]
        [InlineData("oneway", "A module's connections must be reciprocal (in both directions)")]
        [InlineData("layout", PipelineExtensions.MultiScreenLayoutVideoModeMustBeForced)]
        [InlineData("undefinedpixel", "The pixel format is invalid.")]
        [InlineData("pixel400", "The pixel format 4:0:0 is not supported with a LocalVideoOut.")]
        public void Validate_ReportsEachBrokenRule(string fault, string expected)
        {
            var pipeline = ValidPipeline();
            var videoOut = pipeline.Modules.OfType<LocalVideoOut>().Single();
            switch (fault)
            {
                case "duplicate":
                    // Gives the audio output the video output's id, so two modules share one
                    // ModuleID.
                    pipeline.Modules.OfType<LocalAudioOut>().Single().ModuleID = videoOut.ModuleID;
                    break;
                case "unlisted":
                    // Removes the receiver from the list while the decoder still refers to it as
                    // its input.
                    pipeline.Modules.Remove(pipeline.Modules.OfType<NetReceiver<NetReceiverSettingsRTSP>>().Single());
                    break;
                case "oneway":
                    // Only the layout's outputs are cleared, and LocalVideoOut still names the
                    // layout as its input, so the link now runs one way only.
                    pipeline.Modules.OfType<VideoLayout>().Single().Outs.Clear();
                    break;
                case "layout":
                    // A second LocalVideoOut at index 1 hangs off the same layout, so the layout
                    // now drives two screens. Nothing here forces a video mode, so the
                    // multi-screen rule is expected to fire.
                    var second = new LocalVideoOut();
                    second.Settings.OutputIndex = 1;
                    pipeline.Modules.Add(second);
                    pipeline.Connect(pipeline.Modules.OfType<VideoLayout>().Single(), second);
                    break;
                default:
                    // Both pixel rows force an explicit pixel format. "pixel400" picks the 10-bit
                    // 4:0:0 format that LocalVideoOut refuses, while "undefinedpixel" casts a
                    // number that the test expects Validate to call invalid.
                    videoOut.Settings.PixelFormatModeOperation = PixelFormatModeOperation.UseExplicitPixelFormat;
                    videoOut.Settings.ForcedVideoOutMode = new VideoOutMode
                    {
                        PixelFormat = fault == "pixel400" ? PixelFormat.YUV400_10bits : (PixelFormat)42
                    };
                    break;
            }

            // Assert.Single with a predicate demands exactly one violation carrying this message;
            // other violations may also be present. The violation must also name at least one
            // module id.
            var violation = Assert.Single(pipeline.Validate(), v => v.Message == expected);
            Assert.NotEmpty(violation.ModuleIDs);
        }

        [Fact]
        public void Prune_RemovesALocalAudioOutWithoutItsLocalVideoOut()
        {
            var pipeline = ValidPipeline();
            // Index 1 has no LocalVideoOut at index 1, so Prune is expected to remove this output.
            // An index above MaxPairedLocalAudioPortIndex is kept, so the pairing rule only covers
            // indexes up to that maximum.
            var unpaired = AddAudioOut(pipeline, 1);
            var unpairedAboveMax = AddAudioOut(pipeline, PipelineExtensions.MaxPairedLocalAudioPortIndex + 1);
            var removed = new List<IModule>();

            // Prune reports each module it removes through the callback, which here collects them
            // into removed.
            pipeline.Prune(removed.Add);

            Assert.Equal(new IModule[] { unpaired }, removed);
            Assert.DoesNotContain(unpaired, pipeline.Modules);
            Assert.Contains(unpairedAboveMax, pipeline.Modules);
            // The six base modules plus the kept high-index audio output give 7, and the result
            // still passes Validate.
            Assert.Equal(7, pipeline.Modules.Count);
            Assert.Empty(pipeline.Validate());
        }

        [Fact]
        public void PipelineEqualityComparer_ComparesThePrunedPipelines()
        {
            var pipeline = ValidPipeline();
            // DeepClone gives a separate pipeline that the default comparer finds equal to the
            // source.
            var clone = (Pipeline)pipeline.DeepClone();
            Assert.True(new PipelineEqualityComparer().Equals(pipeline, clone));

            AddAudioOut(clone, 2);
            var pruning = new PipelineEqualityComparer { PreComparisonAction = p => { } };

            Assert.False(new PipelineEqualityComparer().Equals(pipeline, clone));
            Assert.True(pruning.Equals(pipeline, clone));
            Assert.Equal(7, clone.Modules.Count); // the comparer prunes a copy

            // A scheduler holding one playlist entry (an RTSP receiver) with a one-hour end
            // interval. Assert.Equal against its deep clone checks value equality through the
            // nested schedule, not reference identity.
            var playList = new PlayList { PlaylistEntries = { new PlayListItem { StreamContent = NetReceiver<NetReceiverSettingsRTSP>.Create(new NetReceiverSettingsRTSP { Uri = new Uri("rtsp://127.0.0.1/live") }) } } };
            var scheduler = new StreamScheduler { ScheduleList = { new ScheduleItem { StreamItem = playList, EndInterval = TimeSpan.FromHours(1) } } };
            Assert.Equal(scheduler, scheduler.DeepClone());
        }

        /// <summary>
        /// Builds a decoder context with boot mark boot, settings mark settingsMark and
        /// static-information mark 1. The serial number "S-" plus boot lets a test see which
        /// context a cached Info came from.
        /// </summary>
        private static Context DeviceContext(ulong boot, ulong settingsMark, string name) => new Context
        {
            MarkMap = new MarkMap { [MarkMap.GeneralBootKey] = boot, [MarkMap.SettingsKey] = settingsMark, [MarkMap.StaticInformationKey] = 1 },
            Info = new Information { StaticInformation = new StaticInformation { SerialNumber = "S-" + boot } },
            Settings = new Settings { FriendlyName = name },
        };

        [Fact]
        public void UpdateFrom_CopiesOnlyPartsWithANewerMark()
        {
            var cache = new Context();
            var first = DeviceContext(1, 1, "first");
            // The first update into an empty cache copies Settings by value (equal but not the
            // same object) and also brings Info.
            cache.UpdateFrom(first);
            Assert.Equal(first.Settings, cache.Settings);
            Assert.NotSame(first.Settings, cache.Settings);
            Assert.Equal("S-1", cache.Info.StaticInformation.SerialNumber);
            // Once the cache holds the same marks as first, NeedUpdate for settings is false.
            Assert.False(cache.NeedUpdate(first, MarkMap.SettingsKey));

            // The settings mark is still 1, so the cache keeps "first". Only a higher mark than
            // the cached one is copied.
            cache.UpdateFrom(DeviceContext(1, 1, "same mark"));
            Assert.Equal("first", cache.Settings.FriendlyName);

            var newer = DeviceContext(1, 2, "newer");
            // Mark 2 is above the cached 1, so the settings are replaced and the cached settings
            // mark becomes 2.
            Assert.True(cache.NeedUpdate(newer, MarkMap.SettingsKey));
            cache.UpdateFrom(newer);
            Assert.Equal("newer", cache.Settings.FriendlyName);
            Assert.Equal(2UL, cache.GetMark(MarkMap.SettingsKey));

            // A new boot key resets the cache: parts whose mark is absent are dropped
            cache.UpdateFrom(new Context { MarkMap = new MarkMap { [MarkMap.GeneralBootKey] = 2 } });
            // The new context carries only a boot mark, so the settings and info parts and their
            // marks are gone after the reset.
            Assert.Null(cache.Settings);
            Assert.Null(cache.Info);
            Assert.Equal(new MarkMap { [MarkMap.GeneralBootKey] = 2 }, cache.MarkMap);
            Assert.True(new MarkMap { ["a"] = 1, ["b"] = 2 } == new MarkMap { ["b"] = 2, ["a"] = 1 }); // in any order
            // Maps built in a different order must also hash alike, since Equals and GetHashCode
            // have to agree.
            Assert.Equal(new MarkMap { ["a"] = 1, ["b"] = 2 }.GetHashCode(), new MarkMap { ["b"] = 2, ["a"] = 1 }.GetHashCode());
            // The same values under a different key are not equal, so keys take part in the
            // comparison as well as values.
            Assert.False(new MarkMap { ["a"] = 1, ["b"] = 2 } == new MarkMap { ["a"] = 1, ["c"] = 2 });
        }

        [Fact]
        public void UpdateFromAndFillResponse_ReturnsOnlyWhatChangedSinceTheRequestMarks()
        {
            var cache = DeviceContext(1, 1, "first");
            // requestMarks is a deep copy of the cache's marks, standing for the marks a caller
            // sent. The last assertion below checks that the call leaves it unchanged.
            var requestMarks = (MarkMap)cache.MarkMap.DeepClone();

            // The incoming settings keep mark 1 but carry a new name. The test expects them taken
            // and the settings mark raised to 2 in both cache and response: response mark 2 is
            // above request mark 1, so Settings is sent, while the info mark 1 equals the
            // request's 1, so Info is left out.
            var response = cache.UpdateFromAndFillResponse(DeviceContext(1, 1, "renamed"), requestMarks);

            Assert.Equal("renamed", response.Settings.FriendlyName);
            Assert.Null(response.Info);
            Assert.Equal(2UL, response.GetMark(MarkMap.SettingsKey));
            Assert.Equal(2UL, cache.GetMark(MarkMap.SettingsKey));
            Assert.Equal(1UL, requestMarks[MarkMap.SettingsKey]);

            // With an empty request map every part counts as unseen, so the response carries both
            // Info and Settings.
            var fresh = new Context().UpdateFromAndFillResponse(DeviceContext(1, 1, "first"), new MarkMap());
            Assert.Equal("S-1", fresh.Info.StaticInformation.SerialNumber);
            Assert.Equal("first", fresh.Settings.FriendlyName);
        }

        [Fact]
        public void Log_KeepsTheLast1000Lines()
        {
            var cache = new Context();
            // Logs MaxDevCacheLogLines + 5 lines. The assertions below take that limit as 1000, so
            // 1005 lines are logged.
            for (var i = 0; i < ContextExtensions.MaxDevCacheLogLines + 5; i++)
            {
                cache.Log("line " + i);
            }

            Assert.Equal(ContextExtensions.MaxDevCacheLogLines, cache.NewLogs.Length);
            Assert.Equal("line 5", cache.NewLogs.First().Message);
            Assert.Equal("line 1004", cache.NewLogs.Last().Message);
            Assert.Equal(1005UL, cache.GetMark(MarkMap.NewLogsKey));

            var reader = new Context();
            // Updating an empty context from the cache carries over the kept lines unchanged and
            // in order.
            reader.UpdateFrom(cache);
            Assert.Equal(cache.NewLogs.Select(l => l.Message), reader.NewLogs.Select(l => l.Message));

            // The source holds 1500 lines, more than the limit, so the update keeps only the last
            // 1000, which start at "burst 500" (1500 − 1000).
            var burst = new Context
            {
                MarkMap = new MarkMap { [MarkMap.NewLogsKey] = 1500 },
                NewLogs = Enumerable.Range(0, 1500).Select(i => new LogMessage { Message = "burst " + i }).ToArray()
            };
            var late = new Context();
            late.UpdateFrom(burst);
            Assert.Equal(ContextExtensions.MaxDevCacheLogLines, late.NewLogs.Length);
            Assert.Equal("burst 500", late.NewLogs.First().Message);
        }

        [Fact]
        public void NetReceiverCreate_BuildsTheStreamUrisFromTheProtocol()
        {
            // For SRT, the protocol comes from the settings type, Uri is built from UnicastAddress
            // and BasePort, and EncoderUri from EncoderAddress.
            var srt = NetReceiver<NetReceiverSettingsSRT>.Create(new NetReceiverSettingsSRT
            {
                UnicastAddress = "127.0.0.1", BasePort = 9000, EncoderAddress = "127.0.0.2", FriendlyName = "cam"
            });
            Assert.Equal(StreamingProtocol.SRT, srt.Settings.Protocol);
            Assert.Equal(new Uri("srt://127.0.0.1:9000/"), srt.Uri);
            Assert.Equal(new Uri("enc://127.0.0.2/"), srt.EncoderUri);
            Assert.Equal("cam", srt.FriendlyName);
            Assert.True(srt.IsNetReceiver());
            Assert.Same(srt.Settings, srt.NetReceiverSettings());

            var ts = NetReceiver<NetReceiverSettingsMP2TS>.Create(new NetReceiverSettingsMP2TS { BasePort = 6000 });
            Assert.Equal(new Uri("mpeg2ts://0.0.0.0:6000/"), ts.Uri);
            Assert.Equal(new Uri("mpeg2ts://localhost:6000/"), ts.PrettyUri);
            Assert.Null(ts.EncoderUri);

            // Protocol and scheme convert both ways, and the reverse conversion also accepts
            // "RTSP" in capitals.
            Assert.Equal("rtp", StreamingProtocol.RTP.ToScheme());
            Assert.Equal(StreamingProtocol.MPEG2TS, ts.Uri.Scheme.ToStreamingProtocol());
            Assert.Equal(StreamingProtocol.RTSP, "RTSP".ToStreamingProtocol());

            // Two multicast settings that differ only in the URI path are not equal, so the path
            // takes part in equality.
            NetReceiverSettingsRTSP Multicast(string uri) =>
                new NetReceiverSettingsRTSP { Uri = new Uri(uri), RoutingScheme = SV2.Types.RoutingScheme.Multicast };
            Assert.NotEqual(Multicast("rtsp://127.0.0.1/a"), Multicast("rtsp://127.0.0.1/b"));
        }

        [Fact]
        public void PipelineViolationsException_ToResponseStatusListsEachViolation()
        {
            var pipeline = ValidPipeline();
            // Giving the audio output the decoder's id produces a duplicate-id violation to
            // format.
            pipeline.Modules.OfType<LocalAudioOut>().Single().ModuleID = pipeline.Modules.OfType<Decoder>().Single().ModuleID;
            var violations = pipeline.Validate().ToList();

            var status = new PipelineViolationsException(violations).ToResponseStatus();

            Assert.Equal(nameof(PipelineViolationsException), status.ErrorCode);
            Assert.StartsWith("Pipeline violations:", status.Message);
            Assert.Contains(violations[0].Message, status.Message);
            var error = Assert.Single(status.Errors);
            Assert.Equal(violations[0].Message, error.ErrorCode);
            // Each error's message is the violation text, then ": modules = {", the single module
            // id, and "}".
            Assert.Equal(violations[0].Message + ": modules = {" + violations[0].ModuleIDs.Single() + "}", error.Message);
        }

        [Fact]
        public void Context_JsonRoundTripKeepsTheDecoderParts()
        {
            var context = DeviceContext(3, 4, "decoder-1");
            // An RS-232 TCP port, statistics with an int-keyed temperature map and one log line
            // put nested parts of the context through the round trip.
            context.Settings.Rs232 = new Rs232Settings { Mode = RS232Mode.Tcp, TcpPort = 4001 };
            context.Statistics = new Statistics { CPUUsage = 12.5, ThermometerTemperatures = new Dictionary<int, double> { [0] = 41.5 } };
            context.NewLogs = new[] { new LogMessage { Message = "booted" } };

            var json = JsonSerializer.SerializeToString(context);
            var back = JsonSerializer.DeserializeFromString<Context>(json);

            // Enums are written as names, so Mode appears as the string "Tcp".
            Assert.Contains("\"Mode\":\"Tcp\"", json);
            // Comparing the whole context relies on Context equality reaching into these nested
            // parts.
            Assert.Equal(context, back);
            Assert.Equal(4001, back.Settings.Rs232.TcpPort);
            Assert.Equal(41.5, back.Statistics.ThermometerTemperatures[0]);
            Assert.Equal("S-3", back.Info.StaticInformation.SerialNumber);
        }
    }
}
