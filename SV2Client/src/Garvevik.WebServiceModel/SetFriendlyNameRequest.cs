/*
 * PUT request carrying only a friendly name, on the same route and verb as SetSettingsRequest; it
 * returns a DeviceResult.
 */
using ProtoBuf;
using ServiceStack;

namespace Garvevik.WebServiceModel
{
    [ProtoContract]
    [Route("/api/context/settings", "PUT")]
    public class SetFriendlyNameRequest : IReturn<Types.DeviceResult>
    {
        [ProtoMember(1)]
        public string FriendlyName { get; set; }
    }
}
