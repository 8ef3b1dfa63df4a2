/*
 * Asks for the device friendly name with a parameterless GET, answered by
 * FriendlyNameRequestResponse.
 */
using ServiceStack;

namespace SV2.WebServiceModel
{
    [Route("/api/context/settings/friendly_name", "GET", Summary = "Get the friendly name of the device.")]
    [Tag("Generic context")]
    public class GetFriendlyNameRequest : IReturn<FriendlyNameRequestResponse>
    {
    }
}
