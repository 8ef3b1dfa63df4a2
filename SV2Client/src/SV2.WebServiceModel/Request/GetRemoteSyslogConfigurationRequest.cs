/*
 * Reads the remote syslog configuration for the device process named by Process.
 */
using ServiceStack;
using SV2.Types;

namespace SV2.WebServiceModel
{
	[Route ("/api/command/syslog/remote", "GET")]
	public class GetRemoteSyslogConfigurationRequest : IReturn<RemoteSyslogConfiguration>
	{
		public DeviceProcess	Process { get; set; }
	}
}
