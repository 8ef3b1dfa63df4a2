/*
 * An empty GET request for the attached monitor's EDID. The reply returns it as a raw byte array,
 * alongside ServiceStack's ResponseStatus and a Result, and leaves any parsing to the caller.
 */
using ProtoBuf;
using ServiceStack;

namespace Garvevik.WebServiceModel
{
    [ProtoContract]
    [Route("/api/context/info/monitor_edid", "GET")]
    public class MonitorEdidRequest : IReturn<MonitorEdidRequestResponse>
    {
    }

    [ProtoContract]
    public class MonitorEdidRequestResponse
    {
        [ProtoMember(1)]
        public ResponseStatus ResponseStatus { get; set; }

        [ProtoMember(2)]
        public Garvevik.Types.Result Result { get; set; }

        [ProtoMember(3)]
        public byte[] EDID { get; set; }
    }
}
