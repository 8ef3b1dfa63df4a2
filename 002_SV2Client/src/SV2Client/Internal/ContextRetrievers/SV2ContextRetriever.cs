using System.Threading;
using System.Threading.Tasks;
using SV2.Types;
using SV2.WebServiceModel;

namespace SV2Client.Internal
{
    /// <summary>
    /// Context of an SV2 encoder: ContextRequest -> ContextResponse (JSON). SV2.Types.General carries no marks, so the
    /// answered context itself tells whether anything changed.
    /// </summary>
    internal sealed class SV2ContextRetriever : ContextRetrieverBase
    {
        private ContextRequest marks;
        private Context lastContext;

        public SV2ContextRetriever(IRestWebServiceClient client, object retrieveContext) : base(client)
        {
            marks = retrieveContext as ContextRequest ?? new ContextRequest();
        }

        public override object SaveContextRetrieverMarks()
        {
            return marks;
        }

        public override void LoadContextRetrieverMarks(object contextRequest)
        {
            marks = contextRequest as ContextRequest ?? marks;
        }

        protected override async Task<object> RetrieveAsync(bool wholeContext, CancellationToken cancelToken)
        {
            ContextResponse response = await Client.GetAsync(wholeContext ? new ContextRequest() : marks, cancelToken).ConfigureAwait(false);
            Context context = response?.Context;
            if (context != null)
            {
                if (!wholeContext && context == lastContext)
                {
                    return DeltaNoChangeContext.Instance;
                }
                lastContext = context;
            }
            return context;
        }
    }
}
