/*
 * Declares the user-administration messages. AddUserRequest and DeleteUserRequest are a POST and a
 * DELETE on /api/users and return a Types.Result, and GetAllUsersRequest is a GET on the same path
 * that returns a dictionary of UserRole values. The ProtoMember numbers are protobuf field tags,
 * so renumbering breaks compatibility with existing peers.
 */
using ProtoBuf;
using ServiceStack;
using System.Collections.Generic;
using Garvevik.Types;

namespace Garvevik.WebServiceModel
{
    [ProtoContract]
    public class AccessCodeRequestResponse
    {
        [ProtoMember(1)]
        public ResponseStatus ResponseStatus { get; set; }

        [ProtoMember(2)]
        public Types.Result Result { get; set; }
    }

    [ProtoContract]
    [Route("/api/users", "POST")]
    public class AddUserRequest : IReturn<Types.Result>
    {
        [ProtoMember(1)]
        public string Username { get; set; }

        [ProtoMember(2)]
        public string AccessCode { get; set; }

        [ProtoMember(3)]
        public UserRole Role { get; set; }
    }

    [ProtoContract]
    [Route("/api/users", "GET")]
    public class GetAllUsersRequest : IReturn<Dictionary<string, UserRole>>
    {

    }

    /// <summary>
    /// The {Username} route segment fills Username.
    /// </summary>
    [ProtoContract]
    [Route("/api/users/{Username}", "DELETE")]
    public class DeleteUserRequest : IReturn<Types.Result>
    {
        [ProtoMember(1)]
        public string Username { get; set; }
    }
}
