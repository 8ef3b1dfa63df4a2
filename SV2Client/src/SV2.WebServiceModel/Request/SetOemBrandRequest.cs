/*
 * POSTs Info2 file contents as a string, answered with UpdateResponse.
 */
using ServiceStack;

namespace SV2.WebServiceModel
{
	[Route("/api/updater/oem", "POST")]
	public class SetOemBrandRequest : IReturn<UpdateResponse>
	{
		public string Info2FileContents { get; set; }
	}
}
