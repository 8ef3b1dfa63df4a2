/*
 * Parameterless GET on the updater route for the Talmevel state, returned as a string.
 */
using ServiceStack;

namespace SV2.WebServiceModel
{
	[Route("/api/updater/talmevelstate", "GET")]
	public class GetTalmevelStateRequest : IReturn<string>
	{
	}
}
