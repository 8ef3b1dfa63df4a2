/*
 * Declares the settings requests and responses for the device context API. Requests that have a
 * Route are GETs under /api/context. Each response pairs its payload with a result: encoder and
 * decoder data use DeviceResult, and the others use Types.Result. FriendlyNameRequestResponse and
 * AnalogAudioOutRequestResponse also carry the ServiceStack ResponseStatus at tag 1, which moves
 * their payload to tag 3.
 */
using System.Collections.Generic;
using ServiceStack;
using System.Security.Authentication;
using Garvevik.Types;
using ProtoBuf;

namespace Garvevik.WebServiceModel
{
    /// <summary>
    /// It has no Route attribute, so it has no custom URL; it returns an EncoderSettingsData with a
    /// DeviceResult.
    /// </summary>
    [ProtoContract]
    public class GetEncoderData : IReturn<GetEncoderDataResponse>
    {
    }

    [ProtoContract]
    public class GetEncoderDataResponse
    {
        [ProtoMember(1)] public EncoderSettingsData Data { get; set; }
        [ProtoMember(2)] public DeviceResult Result { get; set; }
    }

    /// <summary>
    /// This is the response type declared for the GetDecoderData request.
    /// </summary>
    [ProtoContract]
    public class GetDecoderDataResponse
    {
        [ProtoMember(1)] public DecoderSettingsData Data { get; set; }
        [ProtoMember(2)] public DeviceResult Result { get; set; }
    }

    /// <summary>
    /// The encoder video output data.
    /// </summary>
    [ProtoContract]
    public class GetEncoderVideoOutputResponse
    {
        /// <summary>
        /// The encoder video output data.
        /// </summary>
        [ProtoMember(1)]
        public EncoderVideoOutData Data { get; set; }

        /// <summary>
        /// The request result.
        /// </summary>
        [ProtoMember(2)]
        public DeviceResult Result { get; set; }
    }

    [ProtoContract]
    public class GetDecodeStreamResponse
    {
        [ProtoMember(1)]
        public DecodeStreamData Stream { get; set; }

        [ProtoMember(2)]
        public DeviceResult Result { get; set; }
    }

    [ProtoContract]
    public class GetAllDecodeStreamsResponse
    {
        /// <summary>
        /// Maps every decode stream to its id. A Dictionary cannot hold duplicate keys, so each
        /// DecodeStreamId appears at most once.
        /// </summary>
        [ProtoMember(1)]
        public Dictionary<DecodeStreamId, DecodeStreamData> Streams { get; set; }

        [ProtoMember(2)]
        public DeviceResult Result { get; set; }
    }

    /// <summary>
    /// Reads the default settings from the info route and returns them in the same response type
    /// used for device settings: a DeviceSettingsData with a Result.
    /// </summary>
    [ProtoContract, Route("/api/context/info/default_settings", "GET")]
    public class GetDefaultSettingsRequest : IReturn<GetDeviceSettingsRequestResponse>
    {
    }

    [ProtoContract]
    public class GetDeviceSettingsRequestResponse
    {
        [ProtoMember(1)]
        public DeviceSettingsData Settings { get; set; }

        [ProtoMember(2)]
        public Result Result { get; set; }
    }

    [ProtoContract]
    [Route("/api/context/settings/friendly_name", "GET")]
    public class GetFriendlyNameRequest : IReturn<FriendlyNameRequestResponse>
    {
    }

    [ProtoContract]
    public class FriendlyNameRequestResponse
    {
        /// <summary>
        /// ServiceStack fills ResponseStatus with error details when a call fails; the friendly
        /// name itself is at tag 3.
        /// </summary>
        [ProtoMember(1)]
        public ResponseStatus ResponseStatus { get; set; }

        [ProtoMember(2)]
        public Types.Result Result { get; set; }

        [ProtoMember(3)]
        public string FriendlyName { get; set; }
    }

    [ProtoContract]
    [Route("/api/context/settings/audio_out/analog", "GET")]
    public class AnalogAudioOutRequest : IReturn<AnalogAudioOutRequestResponse>
    {
        /// <summary>
        /// This GET request carries an AudioOutData at tag 1, the same type its response returns at
        /// tag 3.
        /// </summary>
        [ProtoMember(1)]
        public AudioOutData AudioOut { get; set; }
    }

    [ProtoContract]
    public class AnalogAudioOutRequestResponse
    {
        [ProtoMember(1)]
        public ResponseStatus ResponseStatus { get; set; }

        [ProtoMember(2)]
        public Types.Result Result { get; set; }

        [ProtoMember(3)]
        public AudioOutData AudioOut { get; set; }
    }

    [ProtoContract]
    [Route("/api/context/settings/audio_out", "GET")]
    public class AudioOutRequest : IReturn<AudioOutRequestResponse>
    {
        /// <summary>
        /// Both outputs use AudioOutData, with tag 1 for analog and tag 2 for HDMI. The response
        /// keeps those two tags and adds the Result at tag 3.
        /// </summary>
        [ProtoMember(1)]
        public AudioOutData AnalogAudioOut { get; set; }

        [ProtoMember(2)]
        public AudioOutData HdmiAudioOut { get; set; }
    }

    [ProtoContract]
    public class AudioOutRequestResponse
    {
        [ProtoMember(1)]
        public AudioOutData AnalogAudioOut { get; set; }

        [ProtoMember(2)]
        public AudioOutData HdmiAudioOut { get; set; }

        [ProtoMember(3)]
        public Types.Result Result { get; set; }
    }

    [ProtoContract]
    [Route("/api/context/settings/boot_partition_select", "GET")]
    public class GetBootPartitionRequest : IReturn<BootPartitionRequestResponse>
    {

    }

    [ProtoContract]
    public class BootPartitionRequestResponse
    {
        /// <summary>
        /// Returns the selected boot partition as a PartitionSelect value at tag 1.
        /// </summary>
        [ProtoMember(1)]
        public PartitionSelect Partition { get; set; }

        [ProtoMember(2)]
        public Types.Result Result { get; set; }
    }

    [ProtoContract]
    [Route("/api/context/settings/encoder/video_output", "GET")]
    public class GetEncoderVideoOutput : IReturn<GetEncoderVideoOutputResponse>
    {
    }

    /// <summary>
    /// Get capture data from the encoder device
    /// </summary>
    [ProtoContract]
    [Route("/api/context/settings/encoder/capture", "GET")]
    public class GetCapture : IReturn<GetCaptureResponse>
    {
    }

    [ProtoContract]
    public class GetCaptureResponse
    {
        [ProtoMember(1)]
        public CaptureData Data { get; set; }

        [ProtoMember(2)]
        public DeviceResult Result { get; set; }
    }
}
