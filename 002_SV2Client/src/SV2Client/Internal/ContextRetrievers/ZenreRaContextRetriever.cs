using System.Threading;
using System.Threading.Tasks;
using Zenrera.Types;
using Zenrera.WebServiceModel;

namespace SV2Client.Internal
{
    /// <summary>
    /// Context of a ZenreRa unit: GetContext -> Context (JSON), whose StatisticsMark is its change count.
    /// </summary>
    internal sealed class ZenreRaContextRetriever : ContextRetrieverBase
    {
        private ContextRequest marks;

        public ZenreRaContextRetriever(IRestWebServiceClient client, object retrieveContext) : base(client)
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
            Context context = await Client.GetAsync(new GetContext(), cancelToken).ConfigureAwait(false);
            if (context != null)
            {
                if (!wholeContext && context.StatisticsMark == marks.StatisticsMark)
                {
                    return DeltaNoChangeContext.Instance;
                }
                marks.StatisticsMark = context.StatisticsMark;
            }
            return context;
        }
    }
}
