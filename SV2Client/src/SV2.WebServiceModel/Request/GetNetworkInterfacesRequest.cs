/*
 * Parameterless GET for the network interfaces; the reply arrives as a plain string.
 */
using ServiceStack;

namespace SV2.WebServiceModel
{
	[Route("/api/shared/networkinterfaces", "GET")]
	public class GetNetworkInterfacesRequest : IReturn<string>
	{
	}
}
