/*
 * Parameterless GET of the updater info, delivered back as a raw string.
 */
using ServiceStack;

namespace SV2.WebServiceModel
{
	[Route("/api/updater/info", "GET")]
	public class GetVersionInfoRequest : IReturn<string>
	{
	}
}
