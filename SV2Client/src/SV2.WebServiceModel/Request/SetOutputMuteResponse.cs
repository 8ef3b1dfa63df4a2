/*
 * Reply to an output mute change. Its constructor creates the Result, so that property starts out
 * non-null.
 */
using SV2.Types;

namespace SV2.WebServiceModel
{
	public class SetOutputMuteResponse
	{
		public SetOutputMuteResponse ()
		{
			Result = new Result();
		}
		public Result Result { get; set; }
		public int PortIndex { get; set; }
		public bool Mute { get; set; }
	}
}
