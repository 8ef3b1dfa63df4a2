/*
 * Reads the local syslog configuration of the device process given in Process.
 */
using ServiceStack;
using SV2.Types;

namespace SV2.WebServiceModel
{
	[Route ("/api/command/syslog/local", "GET")]
	public class GetLocalSyslogConfigurationRequest : IReturn<LocalSyslogConfiguration>
	{
		public DeviceProcess	Process { get; set; }
	}
}
