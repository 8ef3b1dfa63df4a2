/*
 * Describes a GET on the context route that carries seven long mark values. The constructor sets
 * six of them to zero, and LogMark also starts at zero as the default for long.
 */
using ServiceStack;
using SV2.Types;

namespace SV2.WebServiceModel
{
    [Route("/api/context", "GET")]
    public class ContextRequest : IReturn<ContextResponse>
    {
        public ContextRequest()
        {
            BootMark = 0;
            InfoMark = 0;
            SettingsMark = 0;
            DynamicSettingsMark = 0;
            StatisticsMark = 0;
            GeneralMark = 0;
        }

        public long BootMark { get; set; }

        public long InfoMark { get; set;}

        public long SettingsMark { get; set; }

        public long DynamicSettingsMark { get; set; }

        public long StatisticsMark { get; set; }

        public long GeneralMark { get; set; }

        public long LogMark { get; set; }
    }
}
