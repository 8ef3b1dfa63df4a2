/*
 * Asks for one user's role by user name. The route spells out ServiceStack's predefined protobuf
 * reply path for this type, and the reply holds a single UserRole.
 */
using ProtoBuf;
using ServiceStack;

namespace Garvevik.WebServiceModel
{
    [ProtoContract]
    [Route("/x-protobuf/reply/GetUserRoleRequest", "GET")]
    public class GetUserRoleRequest : IReturn<GetUserRoleRequestResponse>
    {
        [ProtoMember(1)]
        public string Username { get; set; }
    }

    [ProtoContract]
    public class GetUserRoleRequestResponse
    {
        [ProtoMember(1)]
        public Garvevik.Types.UserRole Role { get; set; }
    }
}
