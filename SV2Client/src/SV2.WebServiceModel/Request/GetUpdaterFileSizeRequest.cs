/*
 * Asks for an updater file size; the second route's wildcard lets FileName include slashes.
 */
using ServiceStack;

namespace SV2.WebServiceModel
{
	[Route("/api/updater/fileSize", "GET")]
	[Route("/api/updater/fileSize/{FileName*}")]
	public class GetUpdaterFileSizeRequest : IReturn<string>
	{
		public string FileName { get; set; }
	}
}
