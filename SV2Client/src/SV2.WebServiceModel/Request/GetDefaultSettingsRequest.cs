/*
 * Requests only the default Settings from the settings default route, with no parameters.
 */
using ServiceStack;
using SV2.Types;

namespace SV2.WebServiceModel
{
    [Route ("/api/context/settings/default", "GET")]
    public class GetDefaultSettingsRequest : IReturn<Settings>
    {
        public GetDefaultSettingsRequest()
        { }
    }
}
