/*
 * POSTs an interface name to switch it to DHCP; the reply is a bool.
 */
using ServiceStack;

namespace SV2.WebServiceModel
{
	[Route("/api/shared/dhcpipv4", "POST")]
	public class SetNetworkIPv4DhcpRequest : IReturn<bool>
	{
		public string InterfaceName { get; set; }
	}
}
