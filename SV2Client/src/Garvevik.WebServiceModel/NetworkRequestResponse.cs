/*
 * Shared reply for both the get and set network requests: ServiceStack's ResponseStatus, a Result,
 * and the interface configurations as a string-keyed dictionary of NetworkConfigData.
 */
using ProtoBuf;
using ServiceStack;
using System.Collections.Generic;
using Garvevik.Types;

namespace Garvevik.WebServiceModel
{
    [ProtoContract]
    public class NetworkRequestResponse
    {
        [ProtoMember(1)]
        public ResponseStatus ResponseStatus { get; set; }

        [ProtoMember(2)]
        public Garvevik.Types.Result Result { get; set; }
            
        [ProtoMember(3)]
        public Dictionary<string, Garvevik.Types.NetworkConfigData> Interfaces { get; set; }
   }
}
