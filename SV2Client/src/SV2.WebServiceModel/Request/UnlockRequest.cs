using ServiceStack;
using SV2.Types;

namespace SV2.WebServiceModel
{
	/// <summary>
	/// Counterpart of LockRequest, with the same HostAddress field and response type.
	/// </summary>
	[Route("/api/updater/unlock", "POST")]
    public class UnlockRequest : IReturn<UpdateResponse>
	{
		/// <summary>
		/// Name, ip host name or IP address to which the updater should push compatible 
		/// firmware when Sync command is used.
		/// </summary>
		public string HostAddress { get; set; }
	}
}
