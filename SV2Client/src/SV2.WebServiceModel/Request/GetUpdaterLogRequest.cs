/*
 * Fetches the updater log as one string, with no parameters.
 */
using ServiceStack;

namespace SV2.WebServiceModel
{
	[Route("/api/updater/log", "GET")]
	public class GetUpdaterLogRequest : IReturn<string>
	{
	}
}
