/*
 * GET request for the video output procamps settings, carrying a ProcampsData payload. Its reply
 * has the same layout as the HDMI audio-out reply: ServiceStack's ResponseStatus, a Result and the
 * ProcampsData in protobuf fields 1 to 3.
 */
using ProtoBuf;
using ServiceStack;


namespace Garvevik.WebServiceModel
{
    [ProtoContract]
    [Route("/api/context/settings/video_out/procamps", "GET")]
    public class ProcampsRequest : IReturn<ProcampsRequestResponse>
    {
        [ProtoMember(1)]
        public Garvevik.Types.ProcampsData Procamps { get; set; }
    }

    [ProtoContract]
    public class ProcampsRequestResponse
    {
        [ProtoMember(1)]
        public ResponseStatus ResponseStatus { get; set; }

        [ProtoMember(2)]
        public Garvevik.Types.Result Result { get; set; }

        [ProtoMember(3)]
        public Garvevik.Types.ProcampsData Procamps { get; set; }
    }
}
