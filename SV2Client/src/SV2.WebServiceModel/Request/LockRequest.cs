using ServiceStack;
using SV2.Types;

namespace SV2.WebServiceModel
{
	/// <summary>
	/// Replies with the shared UpdateResponse, so check its Result for the outcome.
	/// </summary>
	[Route("/api/updater/lock", "POST")]
    public class LockRequest : IReturn<UpdateResponse>
	{
		/// <summary>
		/// Name, ip host name or IP address to which the updater should push compatible
		/// firmware when Sync command is used.
		/// </summary>
		public string HostAddress { get; set; }
	}
}
