/*
 * PUTs a new friendly name and is answered by the same reply type as the read.
 */
using ServiceStack;


namespace SV2.WebServiceModel
{
    [Route ("/api/context/settings/friendly_name", "PUT")]
    public class SetFriendlyNameRequest : IReturn<FriendlyNameRequestResponse>
    {
        public string FriendlyName { get; set; }
    }
}
