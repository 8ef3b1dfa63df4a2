/*
 * Starts an HTTP transfer to HostAddress. The route sets no verb, and the reply adds SessionID to
 * UpdateResponse.
 */
using ServiceStack;
using SV2.Types;

namespace SV2.WebServiceModel
{
	[Route("/api/updater/transferHttp")]
	public class StartHttpTransferRequest : IReturn<StartHttpTransferResponse>
	{
		public string HostAddress { get; set; }
	}
	
	public class StartHttpTransferResponse : UpdateResponse
	{
		public string	SessionID { get; set; }
	}
}
