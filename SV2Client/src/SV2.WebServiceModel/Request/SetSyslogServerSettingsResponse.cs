/*
 * Reply to setting the syslog server settings, holding only a Result.
 */
using SV2.Types;

namespace SV2.WebServiceModel
{
	public class SetSyslogServerSettingsResponse
	{
		public Result Result { get; set; }
	}
}
