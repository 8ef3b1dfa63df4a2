/*
 * Parameterless POST to the updater credential route, returning UpdateResponse.
 */
using ServiceStack;

namespace SV2.WebServiceModel
{
	[Route("/api/updater/cred", "POST")]
	public class UpdaterAuthenticationRequest : IReturn<UpdateResponse>
	{
	}
}
