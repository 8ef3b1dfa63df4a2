using ServiceStack;
using SV2.Types.Decoder.ContextDetails;

namespace SV2.WebServiceModel.Decoder
{
    [Route("/api/decoder/context", "GET", Summary = "Get the device context: only the parts whose mark differs from the given MarkMap.")]
    [Tag("Context")]
    public class ContextRequest : IReturn<SV2.Types.Decoder.Context>, IGet
    {
        public ContextRequest()
        {
            // Starts with an empty MarkMap, the value expected on the first request, so the
            // property is not null unless a caller sets it so.
            MarkMap = new MarkMap();
        }

        /// <summary>
        /// The last MarkMap received from the device (empty on the first request).
        /// </summary>
        /// <value>The client MarkMap.</value>
        [ApiMember(Name = "MarkMap", Description = "The last MarkMap received from the device (empty on the first request).", IsRequired = true)]
        public MarkMap MarkMap { get; set; }
    }
}
