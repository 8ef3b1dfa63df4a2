/*
 * GET request for the HDMI audio output settings, carrying an AudioOutData payload. The reply adds
 * ServiceStack's ResponseStatus, which the framework fills with error details when a call fails, a
 * Result, and the AudioOutData read back.
 */
using ProtoBuf;
using ServiceStack;

namespace Garvevik.WebServiceModel
{
    [ProtoContract]
    [Route("/api/context/settings/audio_out/hdmi", "GET")]
    public class HdmiAudioOutRequest: IReturn<HdmiAudioOutRequestResponse>
    {
        [ProtoMember(1)]
        public Garvevik.Types.AudioOutData AudioOut { get; set; }
    }

    [ProtoContract]
    public class HdmiAudioOutRequestResponse
    {
        [ProtoMember(1)]
        public ResponseStatus ResponseStatus { get; set; }

        [ProtoMember(2)]
        public Garvevik.Types.Result Result { get; set; }

        [ProtoMember(3)]
        public Garvevik.Types.AudioOutData AudioOut { get; set; }
    }
}
