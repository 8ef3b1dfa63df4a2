/*
 * Names a file to GET under the live route and declares no reply type.
 */
using ServiceStack;

namespace SV2.WebServiceModel
{
	[Route ("/live/{Filename}", "GET")]
	public class GetLiveRequest
	{
		public string Filename { get; set; }
	}
}
