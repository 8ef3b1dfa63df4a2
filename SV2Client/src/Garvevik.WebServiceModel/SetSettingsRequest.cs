/*
 * PUT request that writes device settings plus extra settings data; the reply holds a collection
 * of results and the resulting ContextData.
 */
using ProtoBuf;
using ServiceStack;
using Garvevik.Types;

namespace Garvevik.WebServiceModel
{
    [ProtoContract]
    [Route("/api/context/settings", "PUT")]
    public class SetSettingsRequest : IReturn<SetSettingsRequestResponse>
    {
        [ProtoMember(1)]
        public Garvevik.Types.DeviceSettingsData UnitSettings { get; set; }

        [ProtoMember(2)]
        public Garvevik.Types.DeviceSettingsExtraData ExtraData { get; set; }
    }

    [ProtoContract]
    public class SetSettingsRequestResponse
    {
       /// <summary>
       /// A freshly constructed reply has non-null Results and ContextData, so reading either
       /// member straight after construction cannot hit null.
       /// </summary>
       public SetSettingsRequestResponse()
       {
          Results = new ResultCollection();
          ContextData = new ContextData();
       }
     
        [ProtoMember(1)]
        public ResultCollection Results { get; set; }

        [ProtoMember(2)]
        public ContextData ContextData { get; set; }
    }
}
