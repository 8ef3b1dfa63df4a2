/*
 * PUTs a gain value for the input whose index appears in the route, replying with
 * SetInputGainResponse.
 */
using ServiceStack;
using SV2.Types;

namespace SV2.WebServiceModel
{
	[Route ("/api/context/dynamicsettings/input/{PortIndex}/gain", "PUT")]
	public class SetInputGainRequest : IReturn<SetInputGainResponse>
	{
		public int PortIndex { get; set; }
		public int Gain { get; set; }
	}	
}
