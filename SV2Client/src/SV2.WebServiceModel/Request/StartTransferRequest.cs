using ServiceStack;
using SV2.Types;

namespace SV2.WebServiceModel
{
	[Route("/api/updater/transfer", "POST")]
	public class StartTransferRequest : IReturn<StartTransferResponse>
	{
		/// <summary>
		/// Name, ip host name or IP address to which the updater should push compatible 
		/// firmware when Sync command is used.
		/// </summary>
		public string HostAddress { get; set; }
	}
	
	/// <summary>
	/// Adds SessionID to the inherited Result. StartUpdateRequest carries a field of the same name.
	/// </summary>
	public class StartTransferResponse : UpdateResponse
	{
		public string	SessionID { get; set; }
	}
}
