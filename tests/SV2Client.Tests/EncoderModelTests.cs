/*
 * Unit tests for the SV2 encoder model. BuildPipeline makes a seven-module video-and-audio chain
 * from capture to an RTSP streamer, and the tests check Validate(false) on it and on broken
 * variants. They also cover functional equality, the connect, disconnect, prune and freeze cycle
 * of PipelineBase, stream URLs per protocol, HLS ladder sizes, AAC constraint enforcement,
 * rectangle math, Result success rules, a JSON round trip of a frozen pipeline, and leaving
 * Ethernet interfaces out of serialization. Each test builds its own objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ServiceStack.Text;
using SV2.Types;
using Xunit;

namespace SV2Client.Tests
{
    public class EncoderModelTests
    {
        // Capture -> source -> processor -> encoder -> streamer, video and audio, joined through PipelineBase.Connect.
        private static Pipeline BuildPipeline(int rtspPort = RTSPSettings.DefaultRTSPPort)
        {
            // rtspPort defaults to RTSPSettings.DefaultRTSPPort. Passing another port gives a
            // pipeline that differs from the default build only in the streamer's settings.
            var pipeline = new Pipeline();
            var video = new VideoCapture { PortIndex = 0 };
            var videoSource = new VideoProcessorSource();
            var audio = new AudioCapture { PortIndex = 0 };
            var audioSource = new AudioProcessorSource();
            var processor = new AVProcessor();
            var encoder = new Encoder();
            var streamer = new Streamer<RTSPSettings>();
            streamer.Settings.RTSPPort = rtspPort;
            // Seven modules; the later counts of 7 refer to this base.
            pipeline.Modules.AddRange(new IModule[] { video, videoSource, audio, audioSource, processor, encoder, streamer });
            // Video and audio each run capture, then processor source, then the one AVProcessor,
            // which therefore has two inputs; its single output then feeds the encoder and
            // streamer.
            pipeline.Connect(video, videoSource);
            pipeline.Connect(videoSource, processor);
            pipeline.Connect(audio, audioSource);
            pipeline.Connect(audioSource, processor);
            pipeline.Connect(processor, encoder);
            pipeline.Connect(encoder, streamer);
            return pipeline;
        }

        [Fact]
        public void Validate_AcceptsAValidPipeline()
        {
            // Every call in these tests passes false to Validate.
            Assert.Empty(BuildPipeline().Validate(false));
        }

        [Fact]
        public void Validate_ReportsAnalogAndDigitalAudioCapturesOnTheSamePort()
        {
            var pipeline = BuildPipeline();
            var digital = pipeline.Modules.OfType<AudioCapture>().Single();
            // An analog capture on the digital capture's port. Exactly one UniqueCapturePort
            // violation is expected, naming the digital id first and the analog id second.
            var analog = new AnalogAudioCapture { PortIndex = digital.PortIndex };
            pipeline.Modules.Add(analog);

            var violation = Assert.Single(pipeline.Validate(false));

            Assert.Equal(PipelineRule.UniqueCapturePort, violation.Rule);
            Assert.Equal(new[] { digital.ModuleID, analog.ModuleID }, violation.ModuleIDs);
        }

        [Fact]
        public void IsFunctionnallyEquals_IgnoresIdsAndDanglingModulesButNotSettings()
        {
            var pipeline = BuildPipeline();
            var other = BuildPipeline();
            // The extra capture has no links, and separate builds give different module ids, yet
            // the pipelines are expected to compare functionally equal.
            other.Modules.Add(new VideoCapture { PortIndex = 1 });

            Assert.True(pipeline.IsFunctionnallyEquals(other));
            // Only the RTSP port differs (554 against the default), and that alone makes the
            // comparison fail, so settings count.
            Assert.False(pipeline.IsFunctionnallyEquals(BuildPipeline(554)));

            // The other pipeline streams once more from the same processor
            var encoder = new Encoder();
            var streamer = new Streamer<RTSPSettings>();
            streamer.Settings.RTSPPort = 554;
            other.Modules.AddRange(new IModule[] { encoder, streamer });
            // A second encoder and streamer branch off the same AVProcessor changes the graph, so
            // the comparison fails even though the original branch is unchanged.
            other.Connect(other.Modules.OfType<AVProcessor>().Single(), encoder);
            other.Connect(encoder, streamer);
            Assert.False(pipeline.IsFunctionnallyEquals(other));
        }

        [Fact]
        public void Validate_ReportsNullModuleCollections()
        {
            var pipeline = BuildPipeline();
            pipeline.Modules.OfType<AVProcessor>().Single().Ins = null;
            pipeline.Modules.OfType<Encoder>().Single().Outs = null;

            // One null Ins and one null Outs give two NoNullModuleCollection violations, one for
            // each null collection.
            Assert.Equal(2, pipeline.Validate(false).Count(v => v.Rule == PipelineRule.NoNullModuleCollection));
        }

        [Fact]
        public void PipelineBase_ConnectDisconnectPruneAndFreeze()
        {
            var pipeline = BuildPipeline();
            var processor = pipeline.Modules.OfType<AVProcessor>().Single();
            var capture = pipeline.Modules.OfType<VideoCapture>().Single();
            var source = pipeline.Modules.OfType<VideoProcessorSource>().Single();
            // Connecting a capture straight to the processor is refused with ArgumentException.
            Assert.Throws<ArgumentException>(() => pipeline.Connect(capture, processor));
            var second = new VideoCapture { PortIndex = 1 };
            pipeline.Modules.Add(second);
            Assert.Throws<InvalidOperationException>(() => pipeline.Connect(second, source)); // its input is taken
            // The refused Connect leaves no half-made link: the new capture's Outs stay empty.
            Assert.Empty(second.Outs);
            pipeline.Modules.Remove(second);

            var dangling = new Encoder();
            pipeline.Modules.Add(dangling);
            // Connect sets the encoder's single In and adds it to processor.Outs; Disconnect
            // undoes both.
            pipeline.Connect(processor, dangling);
            Assert.Same(processor, dangling.In);
            pipeline.Disconnect(processor, dangling);
            Assert.Null(dangling.In);
            Assert.DoesNotContain(dangling, processor.Outs);
            // Prune drops the now unconnected encoder, bringing the count back to 7.
            pipeline.Prune();
            Assert.DoesNotContain(dangling, pipeline.Modules);
            Assert.Equal(7, pipeline.Modules.Count);

            // The copy taken before freezing is the reference for the final equality check.
            var copy = (Pipeline)pipeline.DeepClone();
            // While frozen, links hold ModuleMarker objects instead of modules, and Validate is
            // expected to throw.
            pipeline.FreezeForSerialization();
            Assert.True(pipeline.IsFrozen);
            Assert.IsType<ModuleMarker>(source.In);
            Assert.ThrowsAny<Exception>(() => pipeline.Validate(false));
            // Unfreezing restores the real module reference, and the pipeline then equals its
            // pre-freeze copy.
            pipeline.UnfreezeFromSerialization();
            Assert.Same(capture, source.In);
            Assert.Equal(copy, pipeline);
        }

        [Fact]
        public void GetStreamURL_BuildsEachProtocolUrl()
        {
            var rtsp = new RTSPSettings { PathSuffix = "live" };
            // With default settings the expected RTSP URL uses port 3049, and an IPv6 host is put
            // in brackets.
            Assert.Equal("rtsp://127.0.0.1:3049/live", rtsp.GetStreamURL("127.0.0.1"));
            Assert.Equal("rtsp://[::1]:3049/live", rtsp.GetStreamURL("::1"));
            Assert.Equal("http://127.0.0.1/live/master.html", new HLSSettings { HlsMaster = "master" }.GetStreamURL("127.0.0.1"));
            // RTMP returns PushLocation and ignores the host argument.
            Assert.Equal("rtmp://127.0.0.2/app/key", new RTMPSettings { PushLocation = "rtmp://127.0.0.2/app/key" }.GetStreamURL("127.0.0.1"));
            var srt = new SRTSettings { BasePort = 9000 };
            // SRT gives host and BasePort with no path, puts an IPv6 host in brackets, and returns
            // an empty string for a blank host.
            Assert.Equal("srt://127.0.0.1:9000", srt.GetStreamURL("127.0.0.1"));
            Assert.Equal("srt://[::1]:9000", srt.GetStreamURL("::1"));
            Assert.Equal(string.Empty, srt.GetStreamURL(" "));

            var streamer = new Streamer<RTSPSettings> { Settings = rtsp };
            // StreamerHelper recognizes a Streamer but not a processor, returns base settings
            // whose URL matches the RTSP one, and gives null HLS settings for an RTSP streamer.
            Assert.True(StreamerHelper.IsAStreamerModule(streamer));
            Assert.False(StreamerHelper.IsAStreamerModule(new AVProcessor()));
            Assert.Equal("rtsp://127.0.0.1:3049/live", StreamerHelper.GetBaseSettings(streamer).GetStreamURL("127.0.0.1"));
            Assert.Null(StreamerHelper.GetHLSSettings(streamer));
        }

        [Fact]
        public void GetLadderLevels_PicksPresetSizesAndScalesBitRates()
        {
            // Three levels from 1920x1080 at 5,000,000: sizes 1920x1080, 1280x720 and 256x144 with
            // rates 5,000,000, 2,417,000 and 432,000. The top level keeps the full rate, and each
            // level knows its index and the total count of 3.
            var levels = HLSLadderLevelsHelper.GetLadderLevels(3, new Size { Width = 1920, Height = 1080 }, 5000000);

            Assert.Equal(new[] { "1920x1080", "1280x720", "256x144" }, levels.Select(l => l.LadderVideoSize.Width + "x" + l.LadderVideoSize.Height));
            Assert.Equal(new[] { 5000000, 2417000, 432000 }, levels.Select(l => l.VideoBitRate));
            Assert.Equal(new[] { 0, 1, 2 }, levels.Select(l => l.LadderIndex));
            Assert.All(levels, l => Assert.Equal(3, l.LadderCount));

            var wide = new Size { Width = 2560, Height = 1600 };
            // Seven sizes for a 2560x1600 source have seven distinct heights.
            Assert.Equal(7, HLSLadderLevelsHelper.BuildLadderSizes(7, wide).Select(s => s.Height).Distinct().Count());
            // Nine levels for the 16:10 source include 384x240, so the ladder sizes keep the
            // source's aspect ratio.
            Assert.Contains(HLSLadderLevelsHelper.BuildLadderSizes(9, wide), s => s.Width == 384 && s.Height == 240); // 16:10
        }

        /// <summary>
        /// Row by row: HEV1 at 96000 is switched to LC and keeps 1000; LC at 48000 stereo has 1000
        /// lowered to 576; HEV2 has 16 raised to 32; HEV1 at 128 needs no change, so the call
        /// returns false.
        /// </summary>
        [Theory]
        [InlineData(AACProfile.HEV1, 96000, 2, 1000, true, AACProfile.LC, 1000)]
        [InlineData(AACProfile.LC, 48000, 2, 1000, true, AACProfile.LC, 576)]
        [InlineData(AACProfile.HEV2, 48000, 2, 16, true, AACProfile.HEV2, 32)]
        [InlineData(AACProfile.HEV1, 48000, 2, 128, false, AACProfile.HEV1, 128)]
        public void EnforceConstraints_FixesProfileAndBitrate(AACProfile profile, int samplingRate, int channels, int bitrate, bool enforced, AACProfile expectedProfile, int expectedBitrate)
        {
            var settings = new EncoderAudioSettings { Profile = profile, Bitrate = bitrate };

            // The return value says whether anything was changed; the third argument is 16 in
            // every row.
            Assert.Equal(enforced, AudioEncodingConstraints.EnforceConstraints(settings, samplingRate, 16, channels));
            Assert.Equal(expectedProfile, settings.Profile);
            Assert.Equal(expectedBitrate, settings.Bitrate);
        }

        [Fact]
        public void RectangleDouble_IntersectUnionValidate()
        {
            var a = new RectangleDouble { Left = 0, Top = 0, Right = 2, Bottom = 2 };
            var b = new RectangleDouble { Left = 1, Top = 1, Right = 3, Bottom = 4 };

            // a spans 0 to 2 on both axes and b spans 1 to 3 across and 1 to 4 down, so their
            // overlap is 1 to 2 on both axes and their union runs 0 to 3 by 0 to 4.
            Assert.Equal(new RectangleDouble { Left = 1, Top = 1, Right = 2, Bottom = 2 }, a.Intersect(b));
            Assert.Equal(new RectangleDouble { Left = 0, Top = 0, Right = 3, Bottom = 4 }, a.Union(b));
            // b shifted right by 2 spans 3 to 5 across, clear of a's 0 to 2, so Intersect gives
            // null.
            Assert.Null(a.Intersect(b.Offset(2, 0)));
            // A rectangle with Left equal to Right has zero width: Validate finds nothing wrong
            // (null), but ValidateWindow reports an error.
            Assert.Null(new RectangleDouble { Left = 1, Right = 1, Bottom = 1 }.Validate());
            Assert.NotNull(new RectangleDouble { Left = 1, Right = 1, Bottom = 1 }.ValidateWindow());
        }

        [Fact]
        public void Result_SuccessRules()
        {
            Assert.True(new Result(ResultValue.SuccessNoChange).IsSuccess);
            // Result converts to bool, so Assert.True can take it directly. SuccessNoChange and OK
            // count as success and InvalidParameters does not, while a blank third argument throws
            // ArgumentException.
            Assert.True(new Result(ResultValue.OK));
            Assert.False(new Result(ResultValue.InvalidParameters));
            Assert.Throws<ArgumentException>(() => new Result(ResultValue.Success, "src", " "));

            // Two successes aggregate to success, but one failure among them makes the aggregate
            // fail with AggregatedFailure.
            Assert.True(new AggregateResult(new[] { new Result(ResultValue.Success), new Result(ResultValue.SuccessNoInput) }));
            var failed = new AggregateResult(new[] { new Result(ResultValue.Success), new Result(ResultValue.OperationFailed) });
            Assert.False(failed.IsSuccess);
            Assert.Equal(ResultValue.AggregatedFailure, failed.Value);

            // LowLevelResult maps Ok to Success and a low-level failure code to LowLevelFailed.
            Assert.Equal(ResultValue.Success, new LowLevelResult(LowLevelReturnCode.Ok).Value);
            Assert.Equal(ResultValue.LowLevelFailed, new LowLevelResult(LowLevelReturnCode.FailBadParameter).Value);
        }

        [Fact]
        public void Pipeline_JsonRoundTripOfAFrozenPipeline()
        {
            var pipeline = BuildPipeline();
            // An extra unconnected analog capture on port 1 goes through the round trip as well.
            pipeline.Modules.Add(new AnalogAudioCapture { PortIndex = 1 });
            // The pipeline is frozen before serializing, so links go out as markers rather than
            // module references. Both copies are unfrozen before they are compared.
            pipeline.FreezeForSerialization();

            var json = JsonSerializer.SerializeToString(pipeline, typeof(Pipeline));
            var back = JsonSerializer.DeserializeFromString<Pipeline>(json);
            back.UnfreezeFromSerialization();
            pipeline.UnfreezeFromSerialization();

            Assert.Equal(pipeline, back);
            // After unfreezing, the source's In is a real VideoCapture again, and the result
            // passes Validate.
            Assert.IsType<VideoCapture>(back.Modules.OfType<VideoProcessorSource>().Single().In);
            Assert.Empty(back.Validate(false));
            // ResultValue is written by name.
            Assert.Contains("\"Success\"", JsonSerializer.SerializeToString(new Result(ResultValue.Success)));
        }

        [Fact]
        public void Settings_ExcludedEthernetInterfacesAreNotSent()
        {
            var settings = new Settings { EthernetInterface1 = new EthernetInterface(), EthernetInterface2 = new EthernetInterface() };
            // By default the Ethernet interfaces are serialized.
            Assert.Contains("EthernetInterface1", JsonSerializer.SerializeToString(settings));

            // After SetExcludePropertiesFromSerialization(true), neither interface appears in the
            // JSON.
            settings.SetExcludePropertiesFromSerialization(true);
            var json = JsonSerializer.SerializeToString(settings);

            Assert.DoesNotContain("EthernetInterface1", json);
            Assert.DoesNotContain("EthernetInterface2", json);
        }
    }
}
