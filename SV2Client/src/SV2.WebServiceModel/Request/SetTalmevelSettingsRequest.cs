/*
 * POSTs the Talmevel configuration as one string; the reply is a string.
 */
using ServiceStack;

namespace SV2.WebServiceModel
{
	[Route("/api/talmevel/public/configure", "POST")]
	public class SetTalmevelSettingsRequest : IReturn<string>
	{
		public string	Settings { get; set; }
	}
}
