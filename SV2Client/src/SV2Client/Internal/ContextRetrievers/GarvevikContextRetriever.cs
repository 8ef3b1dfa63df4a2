/*
 * Fetches a Garvevik unit's context and tells whether it changed by comparing five marks in its
 * General data with those last stored in Marks. A whole-context call sends a fresh request and
 * skips the comparison. A later call sends Marks itself as the request.
 */
using System.Threading;
using System.Threading.Tasks;
using Garvevik.Types;
using Garvevik.WebServiceModel;

namespace SV2Client.Internal
{
    /// <summary>
    /// Context of a Garvevik v1 unit: ContextRequest -> ContextRequestResponse (protobuf), Marks in ContextData.General.
    /// </summary>
    internal sealed class GarvevikContextRetriever : ContextRetrieverBase<ContextRequest>
    {
        public GarvevikContextRetriever(IRestWebServiceClient client, object retrieveContext) : base(client, retrieveContext)
        {
        }

        protected override async Task<object> RetrieveAsync(bool wholeContext, CancellationToken cancelToken)
        {
            ContextRequestResponse response = await Client.GetAsync(wholeContext ? new ContextRequest() : Marks, cancelToken).ConfigureAwait(false);
            ContextData context = response?.ContextData;
            GeneralData general = context?.General;
            if (general != null)
            {
                // Equal marks on a delta call mean no change. A differing mark, or a whole-context
                // call, stores the new marks below so the next request carries them.
                if (!wholeContext && general.InfoMark == Marks.InfoMark && general.SettingsMark == Marks.SettingsMark &&
                    general.StatisticsMark == Marks.StatisticsMark && general.BootMark == Marks.BootMark && general.GeneralMark == Marks.GeneralMark)
                {
                    return DeltaNoChangeContext.Instance;
                }
                Marks.InfoMark = general.InfoMark;
                Marks.SettingsMark = general.SettingsMark;
                Marks.StatisticsMark = general.StatisticsMark;
                Marks.BootMark = general.BootMark;
                Marks.GeneralMark = general.GeneralMark;
            }
            return context;
        }
    }
}
