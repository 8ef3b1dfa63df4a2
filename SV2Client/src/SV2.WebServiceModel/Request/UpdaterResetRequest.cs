/*
 * Parameterless POST that resets the updater, answered with a Result.
 */
using ServiceStack;
using SV2.Types;

namespace SV2.WebServiceModel
{
	[Route("/api/updater/reset", "POST")]
    public class UpdaterResetRequest : IReturn<Result>
	{
	}
}
