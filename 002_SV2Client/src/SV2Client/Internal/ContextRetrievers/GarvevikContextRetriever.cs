using System.Threading;
using System.Threading.Tasks;
using Garvevik.Types;
using Garvevik.WebServiceModel;

namespace SV2Client.Internal
{
    /// <summary>
    /// Context of a Garvevik v1 unit: ContextRequest -> ContextRequestResponse (protobuf), marks in ContextData.General.
    /// </summary>
    internal sealed class GarvevikContextRetriever : ContextRetrieverBase
    {
        private ContextRequest marks;

        public GarvevikContextRetriever(IRestWebServiceClient client, object retrieveContext) : base(client)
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
            ContextRequestResponse response = await Client.GetAsync(wholeContext ? new ContextRequest() : marks, cancelToken).ConfigureAwait(false);
            ContextData context = response?.ContextData;
            GeneralData general = context?.General;
            if (general != null)
            {
                if (!wholeContext && general.InfoMark == marks.InfoMark && general.SettingsMark == marks.SettingsMark &&
                    general.StatisticsMark == marks.StatisticsMark && general.BootMark == marks.BootMark && general.GeneralMark == marks.GeneralMark)
                {
                    return DeltaNoChangeContext.Instance;
                }
                marks.InfoMark = general.InfoMark;
                marks.SettingsMark = general.SettingsMark;
                marks.StatisticsMark = general.StatisticsMark;
                marks.BootMark = general.BootMark;
                marks.GeneralMark = general.GeneralMark;
            }
            return context;
        }
    }
}
