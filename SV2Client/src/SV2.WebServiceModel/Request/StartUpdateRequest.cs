/*
 * POSTs an integer parameter and a session ID to start an update.
 */
using ServiceStack;
using SV2.Types;

namespace SV2.WebServiceModel
{
	[Route("/api/updater/update", "POST")]
    public class StartUpdateRequest : IReturn<UpdateResponse>
	{
		public int Parameter { get; set; }
		public string SessionID { get; set; }
	}
}
