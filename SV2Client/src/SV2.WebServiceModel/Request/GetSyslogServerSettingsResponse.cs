/*
 * Reply to the syslog server settings query: a Result plus the settings.
 */
using ServiceStack;
using SV2.Types;

namespace SV2.WebServiceModel
{
	public class GetSyslogServerSettingsResponse
	{
		public Result Result { get; set; }
		public SyslogServerSettings Settings { get; set; }
	}
}
