/*
 * An empty GET request for the device settings route; the typed reply carries a Result and the
 * DeviceSettingsData as protobuf fields 1 and 2.
 */
using ProtoBuf;
using ServiceStack;

namespace Garvevik.WebServiceModel
{
    [ProtoContract]
    [Route("/api/context/settings", "GET")]  
    public class GetSettingsRequest : IReturn<GetSettingsRequestResponse>
    {      
    }

    [ProtoContract]
    public class GetSettingsRequestResponse 
    {
        [ProtoMember(1)]
        public Garvevik.Types.Result Result { get; set; }

        [ProtoMember(2)]
        public Garvevik.Types.DeviceSettingsData DeviceSettings { get; set; }
    }
}
