/*
 * PUTs a mute flag for the output indexed in the route, replying with SetOutputMuteResponse.
 */
using ServiceStack;
using SV2.Types;

namespace SV2.WebServiceModel
{
	[Route ("/api/context/dynamicsettings/output/{PortIndex}/mute", "PUT")]
	public class SetOutputMuteRequest : IReturn<SetOutputMuteResponse>
	{
		public int PortIndex { get; set; }
		public bool Mute { get; set; }
	}
}
