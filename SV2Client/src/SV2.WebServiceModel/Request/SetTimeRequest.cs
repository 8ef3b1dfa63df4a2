/*
 * POSTs the time as a string, answered by UpdateResponse.
 */
using ServiceStack;

namespace SV2.WebServiceModel
{
	[Route("/api/shared/time", "POST")]
	public class SetTimeRequest : IReturn<UpdateResponse>
	{
		public string Time { get; set; }
	}
}
