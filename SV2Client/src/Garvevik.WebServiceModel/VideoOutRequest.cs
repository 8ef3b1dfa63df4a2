/*
 * GET request for the video output settings, carrying a VideoOutData payload. The reply returns
 * the VideoOutData in field 1 and a Result in field 2, without the ResponseStatus that the
 * procamps and HDMI audio replies include.
 */
using ProtoBuf;
using ServiceStack;

namespace Garvevik.WebServiceModel
{
    [ProtoContract]
    [Route("/api/context/settings/video_out", "GET")]
    public class VideoOutRequest: IReturn<VideoOutRequestResponse>
    {
        [ProtoMember(1)]
        public Garvevik.Types.VideoOutData VideoOut { get; set; }
    }

    [ProtoContract]
    public class VideoOutRequestResponse
    {
        [ProtoMember(1)]
        public Garvevik.Types.VideoOutData VideoOut { get; set; }

        [ProtoMember(2)]
        public Garvevik.Types.Result Result { get; set; }
    }
}
