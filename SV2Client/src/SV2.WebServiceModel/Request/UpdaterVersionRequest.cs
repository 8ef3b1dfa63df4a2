/*
 * Fetches the updater's current version and the minimum version it supports, both as integers.
 */
using ServiceStack;

namespace SV2.WebServiceModel
{
	[Route("/api/updater/version", "GET")]
    public class UpdaterVersionRequest : IReturn<UpdaterVersionResponse>
	{
	}

	public class UpdaterVersionResponse 
	{
		public int CurrentVersion { get; set; }
		public int MinimumSupportedVersion { get; set; }
	}
}
