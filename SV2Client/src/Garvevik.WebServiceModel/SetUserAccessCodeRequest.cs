/*
 * PATCH request that sets a user's access code; Username fills the {Username} placeholder in the
 * route, and the call returns a Result.
 */
using ProtoBuf;
using ServiceStack;
using Garvevik.Types;

namespace Garvevik.WebServiceModel
{
    [ProtoContract]
    [Route("/api/users/{Username}", "PATCH")]
    public class SetUserAccessCodeRequest : IReturn<Types.Result>
    {
        [ProtoMember(1)]
        public string Username { get; set; }

        [ProtoMember(2)]
        public string AccessCode { get; set; }
    }
}
