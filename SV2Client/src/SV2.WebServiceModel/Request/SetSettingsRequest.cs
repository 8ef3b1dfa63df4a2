/*
 * PUTs a Settings object with extra data. The reply's constructor fills Result and Context with
 * new objects, so both start non-null even before the service sets them.
 */
using ServiceStack;
using SV2.Types;

namespace SV2.WebServiceModel
{
    [Route("/api/context/settings", "PUT")]
    public class SetSettingsRequest : IReturn<SetSettingsRequestResponse>
    {
        public Settings Settings { get; set; }

        public SettingsExtraData ExtraData { get; set; }
    }

    public class SetSettingsRequestResponse
    {
        public SetSettingsRequestResponse()
        {
            Result = new AggregateResult();
            Context = new Context();
        }

        public AggregateResult Result { get; set; }

        public Context Context { get; set; }
    }
}
