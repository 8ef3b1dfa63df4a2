using System.Threading;
using System.Threading.Tasks;
using SV2.Types;
using SV2.WebServiceModel;

namespace SV2Client.Internal
{
    /// <summary>
    /// Context of an SV2 encoder: ContextRequest -> ContextResponse (JSON), Marks in Context.General.
    /// </summary>
    internal sealed class SV2ContextRetriever : ContextRetrieverBase<ContextRequest>
    {
        public SV2ContextRetriever(IRestWebServiceClient client, object retrieveContext) : base(client, retrieveContext)
        {
        }

        protected override async Task<object> RetrieveAsync(bool wholeContext, CancellationToken cancelToken)
        {
            ContextResponse response = await Client.GetAsync(wholeContext ? new ContextRequest() : Marks, cancelToken).ConfigureAwait(false);
            Context context = response?.Context;
            General general = context?.General;
            // Without General data the marks stay as they were, and the context is returned as it
            // is, possibly null. The base class does not count a null result as a reported
            // context.
            if (general != null)
            {
                if (!wholeContext && general.BootMark == Marks.BootMark && general.InfoMark == Marks.InfoMark &&
                    general.SettingsMark == Marks.SettingsMark && general.DynamicSettingsMark == Marks.DynamicSettingsMark &&
                    general.StatisticsMark == Marks.StatisticsMark && general.GeneralMark == Marks.GeneralMark && general.LogMark == Marks.LogMark)
                {
                    return DeltaNoChangeContext.Instance;
                }
                // Stored before returning, so the next delta call compares against this context.
                Marks.BootMark = general.BootMark;
                Marks.InfoMark = general.InfoMark;
                Marks.SettingsMark = general.SettingsMark;
                Marks.DynamicSettingsMark = general.DynamicSettingsMark;
                Marks.StatisticsMark = general.StatisticsMark;
                Marks.GeneralMark = general.GeneralMark;
                Marks.LogMark = general.LogMark;
            }
            return context;
        }
    }
}
