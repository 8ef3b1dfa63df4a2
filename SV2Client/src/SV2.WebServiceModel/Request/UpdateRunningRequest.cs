/*
 * Asks whether an update is running; the reply adds a completion percentage.
 */
using ServiceStack;

namespace SV2.WebServiceModel
{
	[Route("/api/updater/running", "GET")]
    public class UpdateRunningRequest : IReturn<UpdateRunningResponse>
	{
	}

	public class UpdateRunningResponse 
	{
		public bool Running { get; set; }
		public int PercentComplete { get; set; }
	}
}
