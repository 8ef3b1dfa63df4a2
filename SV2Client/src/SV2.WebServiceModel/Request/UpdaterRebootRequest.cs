/*
 * POSTs an updater reboot, optionally into maintenance mode.
 */
using ServiceStack;

namespace SV2.WebServiceModel
{
	[Route("/api/updater/reboot", "POST")]
    public class UpdaterRebootRequest : IReturn<UpdateResponse>
	{
		public bool RebootIntoMaintenance { get; set; }
	}
}
