/*
 * POSTs syslog server settings; the reply is SetSyslogServerSettingsResponse, which carries a
 * Result.
 */
using ServiceStack;
using SV2.Types;

namespace SV2.WebServiceModel
{
	[Route ("/api/command/syslog/server", "POST")]
	public class SetSyslogServerSettingsRequest : IReturn<SetSyslogServerSettingsResponse>
	{
		public SyslogServerSettings Settings { get; set; }
	}
}
