/*
 * ServiceStack GET request DTO for the network settings route; it carries a string-keyed map of
 * NetworkConfigData and expects a NetworkRequestResponse.
 */
using System.Collections.Generic;
using ProtoBuf;
using ServiceStack;
using Garvevik.Types;

namespace Garvevik.WebServiceModel
{
    [ProtoContract]
    [Route("/api/context/settings/network", "GET")]
    public class GetNetworkRequest : IReturn<NetworkRequestResponse>
    {
        [ProtoMember(1)]
        public Dictionary<string, Garvevik.Types.NetworkConfigData> Interfaces { get; set; }
    }
}
