/*
 * Fetches a ZenreRa unit's whole context on every call, since GetContext carries no marks. Change
 * is detected here by comparing the context's StatisticsMark with the one kept in Marks, which is
 * updated whenever a context is returned.
 */
using System.Threading;
using System.Threading.Tasks;
using Zenrera.Types;
using Zenrera.WebServiceModel;

namespace SV2Client.Internal
{
    /// <summary>
    /// Context of a ZenreRa unit: GetContext -> Context (JSON), whose StatisticsMark is its change count.
    /// </summary>
    internal sealed class ZenreRaContextRetriever : ContextRetrieverBase<ContextRequest>
    {
        public ZenreRaContextRetriever(IRestWebServiceClient client, object retrieveContext) : base(client, retrieveContext)
        {
        }

        protected override async Task<object> RetrieveAsync(bool wholeContext, CancellationToken cancelToken)
        {
            Context context = await Client.GetAsync(new GetContext(), cancelToken).ConfigureAwait(false);
            if (context != null)
            {
                // A whole-context call returns the context even when the mark is unchanged.
                if (!wholeContext && context.StatisticsMark == Marks.StatisticsMark)
                {
                    return DeltaNoChangeContext.Instance;
                }
                Marks.StatisticsMark = context.StatisticsMark;
            }
            return context;
        }
    }
}
