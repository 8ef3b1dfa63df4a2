/*
 * Gets an updater friendly name; the wildcard route reads DeviceType from the remaining path.
 */
using ServiceStack;

namespace SV2.WebServiceModel
{
	[Route("/api/updater/friendlyName", "GET")]
	[Route("/api/updater/friendlyName/{DeviceType*}")]
	public class GetUpdaterFriendlyNameRequest : IReturn<string>
	{
		public string DeviceType { get; set; }
	}
}
