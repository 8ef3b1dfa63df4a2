/*
 * Declares GET messages under /api/context/settings for the encoder and the decoder. Each request
 * is either empty or holds one key, and each response shown puts its data at tag 1 and a
 * Types.DeviceResult at tag 2.
 */
using ProtoBuf;
using ServiceStack;
using System.Security.Authentication;

namespace Garvevik.WebServiceModel
{
    [ProtoContract]
    [Route("/api/context/settings/encoder/default_image", "GET")]
    public class GetDefaultImage : IReturn<GetDefaultImageResponse>
    {
    }

    [ProtoContract]
    [Route("/api/context/settings/encoder/encoding", "GET")]
    public class GetEncoding : IReturn<GetEncodingResponse>
    {
    }

    [ProtoContract]
    public class GetEncodingResponse
    {
        [ProtoMember(1)]
        public Types.EncodingData Data { get; set; }
        [ProtoMember(2)]
        public Types.DeviceResult Result { get; set; }
    }

    [ProtoContract]
    [Route("/api/context/settings/decoder/streams", "GET")]
    public class GetAllDecodeStreams : IReturn<GetAllDecodeStreamsResponse>
    {
    }

    [ProtoContract]
    [Route("/api/context/settings/encoder/hdmi_in_edid", "GET")]
    public class GetHdmiEdid : IReturn<GetHdmiEdidResponse>
    {
    }

    [ProtoContract]
    public class GetHdmiEdidResponse
    {
        /// <summary>
        /// The EDID block is carried as raw bytes in a length-delimited protobuf field; a null
        /// array writes no field.
        /// </summary>
        [ProtoMember(1)]
        public byte[] HdmiEdid { get; set; }

        [ProtoMember(2)]
        public Types.DeviceResult Result { get; set; }
    }

    [ProtoContract]
    public class GetDefaultImageResponse
    {
        [ProtoMember(1)]
        public string DefaultImagePath { get; set; }

        [ProtoMember(2)]
        public Types.DeviceResult Result { get; set; }
    }

    [ProtoContract]
    [Route("/api/context/settings/encoder/multicast", "GET")]
    public class GetMultiCast : IReturn<GetMultiCastResponse>
    {

    }

    [ProtoContract]
    public class GetMultiCastResponse
    {
        [ProtoMember(1)]
        public Types.MulticastData Data { get; set; }

        [ProtoMember(2)]
        public Types.DeviceResult Result { get; set; }
    }

    [ProtoContract]
    [Route("/api/context/settings/encoder/tcp_keep_alive", "GET")]
    public class GetTcpKeepAlive : IReturn<GetTcpKeepAliveResponse>
    {
    }

    [ProtoContract]
    public class GetTcpKeepAliveResponse
    {
        /// <summary>
        /// These are public fields rather than properties; protobuf-net serializes ProtoMember
        /// fields the same way, so the wire shape matches the property-based responses.
        /// </summary>
        [ProtoMember(1)]
        public string Data;

        [ProtoMember(2)]
        public Types.DeviceResult Result;
    }

    /// <summary>
    /// Unlike most requests here, it has no Route attribute, so it has no custom URL of its own.
    /// </summary>
    [ProtoContract]
    public class GetDecoderData : IReturn<GetDecoderDataResponse>
    {
    }

    [ProtoContract]
    [Route("/api/context/settings/decoder/streams/{Id}", "GET")]
    public class GetDecodeStream : IReturn<GetDecodeStreamResponse>
    {
        /// <summary>
        /// On the GET route the {Id} path segment fills this property; in a protobuf body it is
        /// sent as field 1.
        /// </summary>
        [ProtoMember(1)]
        public Types.DecodeStreamId Id { get; set; }
    }

    [ProtoContract]
    [Route("/api/context/settings/encoder/capture/audio", "GET")]
    public class GetAudioCapture : IReturn<GetAudioCaptureResponse>
    {
    }

    [ProtoContract]
    public class GetAudioCaptureResponse
    {
        [ProtoMember(1)]
        public Types.CaptureAudioData Data { get; set; }

        [ProtoMember(2)]
        public Types.DeviceResult Result { get; set; }
    }
}
