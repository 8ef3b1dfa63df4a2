/*
 * An empty GET request for device information; the reply puts DeviceInfoData in field 1 and the
 * Result in field 2, the reverse of the settings reply.
 */
using ProtoBuf;
using ServiceStack;

namespace Garvevik.WebServiceModel
{
    [ProtoContract]
    [Route("/api/context/info", "GET")]
    public class InfoRequest : IReturn<InfoRequestResponse>
    {
    }

    [ProtoContract]
    public class InfoRequestResponse
    {
        [ProtoMember(1)]
        public Garvevik.Types.DeviceInfoData Info { get; set; }

        [ProtoMember(2)]
        public Garvevik.Types.Result Result { get; set; }
    }
}
