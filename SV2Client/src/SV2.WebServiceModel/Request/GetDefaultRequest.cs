/*
 * Requests default values on the allsettings default route. The reply bundles a Settings object
 * and a DynamicSettings object, and both stay null until they are filled.
 */
using ServiceStack;
using SV2.Types;

namespace SV2.WebServiceModel
{
    [Route ("/api/context/allsettings/default", "GET")]
    public class GetDefaultRequest : IReturn<GetDefaultResponse>
    {
        public GetDefaultRequest()
        {
        }
    }

    public class GetDefaultResponse
    {
        public Settings Settings { get; set; }
        public DynamicSettings DynamicSettings { get; set; }
		
        public GetDefaultResponse() { }
    }
}
