/*
 * Fetches the updater extra log as a single string, without parameters.
 */
using ServiceStack;

namespace SV2.WebServiceModel
{
	[Route("/api/updater/extralog", "GET")]
	public class GetUpdaterExtraLogRequest : IReturn<string>
	{
	}
}
