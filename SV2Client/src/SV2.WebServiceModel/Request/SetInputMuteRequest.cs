/*
 * PUTs a mute flag for the input indexed in the route, replying with SetInputMuteResponse.
 */
using ServiceStack;
using SV2.Types;

namespace SV2.WebServiceModel
{
	[Route ("/api/context/dynamicsettings/input/{PortIndex}/mute", "PUT")]
	public class SetInputMuteRequest : IReturn<SetInputMuteResponse>
	{
		public int PortIndex { get; set; }
		public bool Mute { get; set; }
	}	
}
