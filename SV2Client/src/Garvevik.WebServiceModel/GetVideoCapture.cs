/*
 * An empty GET request for the video capture route. The reply returns the frame-rate divider and
 * the no-signal delay, which CaptureData also holds, together with a DeviceResult rather than a
 * Result.
 */
using ProtoBuf;
using ServiceStack;

namespace Garvevik.WebServiceModel
{
    [ProtoContract]
    [Route("/api/context/settings/encoder/capture/video", "GET")]
    public class GetVideoCapture : IReturn<GetVideoCaptureResponse>
    {
    }

    [ProtoContract]
    public class GetVideoCaptureResponse
    {
        [ProtoMember(1)]
        public Garvevik.Types.CaptureFpsDivider FpsDivider { get; set; }

        [ProtoMember(2)]
        public Garvevik.Types.DeviceResult Result { get; set; }

        [ProtoMember(3)]
        public int NoSignalDelay { get; set; }
    }
}
