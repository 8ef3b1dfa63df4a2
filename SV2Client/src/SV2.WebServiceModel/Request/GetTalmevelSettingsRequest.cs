/*
 * Parameterless GET of the Talmevel configuration, returned as a raw string.
 */
using ServiceStack;

namespace SV2.WebServiceModel
{
	[Route("/api/talmevel/public/configure", "GET")]
	public class GetTalmevelSettingsRequest : IReturn<string>
	{
	}
}
