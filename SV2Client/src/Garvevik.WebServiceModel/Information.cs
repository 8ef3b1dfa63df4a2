/*
 * Declares two responses. Each pairs a device information object (PipelineInformation or
 * StaticInformation) at tag 1 with a Types.Result at tag 2.
 */
using ProtoBuf;
using ServiceStack;
using System.Security.Authentication;
using SV2.Types.Decoder.ContextDetails;

namespace Garvevik.WebServiceModel
{
    [ProtoContract]
    public class PipelineInfoRequestResponse
    {
        [ProtoMember(1)]
        public PipelineInformation Info { get; set; }

        [ProtoMember(2)]
        public Types.Result Result { get; set; }
    }

    [ProtoContract]
    public class StaticInfoRequestResponse
    {
        [ProtoMember(1)]
        public StaticInformation Info { get; set; }

        [ProtoMember(2)]
        public Types.Result Result { get; set; }
    }
}
