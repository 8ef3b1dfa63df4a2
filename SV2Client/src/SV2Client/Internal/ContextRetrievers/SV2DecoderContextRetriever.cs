using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using SV2.Types.Decoder;
using SV2.Types.Decoder.ContextDetails;
using SV2.Types.Decoder.Extensions;
using SV2.Types.Extensions;
using ContextRequest = SV2.WebServiceModel.Decoder.ContextRequest;

namespace SV2Client.Internal
{
    /// <summary>
    /// Context of an SV2 decoder: ContextRequest with the MarkMap of the last context -> the parts of the Context whose
    /// mark changed (JSON), merged into the whole context kept here.
    /// </summary>
    internal sealed class SV2DecoderContextRetriever : ContextRetrieverBase<ContextRequest>
    {
        /// <summary>
        /// Whole context merged from the partial answers. Its MarkMap tells the unit which parts
        /// are already known.
        /// </summary>
        private Context cache = new Context();

        public SV2DecoderContextRetriever(IRestWebServiceClient client, object retrieveContext) : base(client, retrieveContext)
        {
        }

        protected override async Task<object> RetrieveAsync(bool wholeContext, CancellationToken cancelToken)
        {
            if (wholeContext)
            {
                // An empty cache sends an empty MarkMap, so the unit answers every part.
                cache = new Context();
            }
            ContextRequest request = new ContextRequest { MarkMap = cache.MarkMap?.DeepCloneInferred() ?? new MarkMap() };
            Context source = await Client.GetAsync(request, cancelToken).ConfigureAwait(false);
            if (source == null)
            {
                return null;
            }
            // No change only when every mark sent equals the cached one. An answer without a
            // MarkMap also counts as no change, since All is true on an empty set.
            if (!wholeContext && (source.MarkMap ?? new MarkMap()).All(p => cache.GetMark(p.Key) == p.Value))
            {
                return DeltaNoChangeContext.Instance;
            }
            // Merged before the marks are taken, so the marks describe the merged context.
            cache.UpdateFrom(source);
            Marks.MarkMap = cache.MarkMap.DeepCloneInferred();
            return cache.DeepCloneInferred();
        }
    }
}
