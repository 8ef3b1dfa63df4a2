/*
 * PUTs a volume for the output whose index fills the route, replying with SetOutputVolumeResponse.
 */
using ServiceStack;
using SV2.Types;

namespace SV2.WebServiceModel
{
	[Route ("/api/context/dynamicsettings/output/{PortIndex}/volume", "PUT")]
	public class SetOutputVolumeRequest : IReturn<SetOutputVolumeResponse>
	{
		public int PortIndex { get; set; }
		public int Volume { get; set; }
	}
}
