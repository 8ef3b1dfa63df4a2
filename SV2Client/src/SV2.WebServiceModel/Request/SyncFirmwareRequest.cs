/*
 * POSTs a firmware sync, with a flag for whether to use point-to-point credentials.
 */
using ServiceStack;
using SV2.Types;

namespace SV2.WebServiceModel
{
	[Route("/api/updater/sync", "POST")]
    public class SyncFirmwareRequest : IReturn<UpdateResponse>
	{
		public bool UsePointToPointCredentials { get; set; }
	}
}
