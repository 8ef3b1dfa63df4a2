/*
 * Parameterless POST that asks the device to reboot; the answer is a Result.
 */
using ServiceStack;
using SV2.Types;

namespace SV2.WebServiceModel
{
    [Route("/api/command/reboot", "POST", Summary = "Request to reboot the device.")]
    [Tag("Commands")]
    public class RebootRequest : IReturn<Result>
    {
    }
}
