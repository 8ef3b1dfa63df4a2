/*
 * Sends interface configurations. It has no Route attribute, so ServiceStack clients use the
 * framework's predefined reply routes named after this type.
 */
using System.Collections.Generic;
using ProtoBuf;
using ServiceStack;
using Garvevik.Types;

namespace Garvevik.WebServiceModel
{
    [ProtoContract]
    public class SetNetworkRequest : IReturn<NetworkRequestResponse>
    {
        [ProtoMember(1)]
        public Dictionary<string, Garvevik.Types.NetworkConfigData> Interfaces { get; set; }
    }
}
