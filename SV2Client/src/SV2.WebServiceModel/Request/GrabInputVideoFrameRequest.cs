/*
 * Posts an input port index and an image format to grab a frame. The reply echoes the port and
 * adds a Result and an image URL.
 */
using ServiceStack;
using SV2.Types;

namespace SV2.WebServiceModel
{
	[Route("/api/command/grab_vin_frame", "POST")]
	public class GrabInputVideoFrameRequest : IReturn<GrabInputVideoFrameResponse>
	{
		public int PortIndex { get; set; }
		public ImageFileFormat ImageFileformat { get; set; }
	}

	public class GrabInputVideoFrameResponse
	{
		public Result Result { get; set; }
		public int PortIndex { get; set; }
		public string ImageFileURL { get; set; }
	}	
}
