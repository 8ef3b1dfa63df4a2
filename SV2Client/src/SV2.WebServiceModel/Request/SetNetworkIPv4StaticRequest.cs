/*
 * POSTs static IPv4 settings for one interface, all as strings, DNS server names included; the
 * reply is a bool.
 */
using ServiceStack;

namespace SV2.WebServiceModel
{
	[Route("/api/shared/staticipv4", "POST")]
	public class SetNetworkIPv4StaticRequest : IReturn<bool>
	{
		public string InterfaceName { get; set; }
		public string StaticIP { get; set; }
		public string Netmask { get; set; }
		public string Gateway { get; set; }
		public string DNSServerNames { get; set; }
	}
}
