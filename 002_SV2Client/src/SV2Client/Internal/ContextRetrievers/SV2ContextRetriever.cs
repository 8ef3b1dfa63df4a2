using System.Threading;
using System.Threading.Tasks;
using SV2.Types;
using SV2.WebServiceModel;

namespace SV2Client.Internal
{
    /// <summary>
    /// Context of an SV2 encoder: ContextRequest -> ContextResponse (JSON), marks in Context.General.
    /// </summary>
    internal sealed class SV2ContextRetriever : ContextRetrieverBase
    {
        private ContextRequest marks;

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
            General general = context?.General;
            if (general != null)
            {
                if (!wholeContext && general.BootMark == marks.BootMark && general.InfoMark == marks.InfoMark &&
                    general.SettingsMark == marks.SettingsMark && general.DynamicSettingsMark == marks.DynamicSettingsMark &&
                    general.StatisticsMark == marks.StatisticsMark && general.GeneralMark == marks.GeneralMark && general.LogMark == marks.LogMark)
                {
                    return DeltaNoChangeContext.Instance;
                }
                marks.BootMark = general.BootMark;
                marks.InfoMark = general.InfoMark;
                marks.SettingsMark = general.SettingsMark;
                marks.DynamicSettingsMark = general.DynamicSettingsMark;
                marks.StatisticsMark = general.StatisticsMark;
                marks.GeneralMark = general.GeneralMark;
                marks.LogMark = general.LogMark;
            }
            return context;
        }
    }
}
