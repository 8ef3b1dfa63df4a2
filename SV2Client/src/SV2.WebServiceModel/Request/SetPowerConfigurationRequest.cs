/*
 * POSTs wake-on-LAN and power button flags plus a power-on choice from the nested enum. That
 * choice defaults to StayOff, the enum's first member.
 */
using ServiceStack;

namespace SV2.WebServiceModel
{
	[Route("/api/shared/power", "POST")]
	public class SetPowerConfigurationRequest : IReturn<UpdateResponse>
	{
		public bool WakeOnLan { get; set; }
		public bool PowerDownButton { get; set; }
		public enum PowerOnBehaviorOptions
		{
			StayOff,
			TurnOn,
			LastState
		}
		public PowerOnBehaviorOptions PowerOnBehavior { get; set; }
	}
}
