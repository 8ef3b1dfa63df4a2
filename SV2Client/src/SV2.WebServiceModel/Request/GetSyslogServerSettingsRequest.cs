/*
 * Parameterless GET of the syslog server settings, answered by GetSyslogServerSettingsResponse.
 */
using ServiceStack;
using SV2.Types;

namespace SV2.WebServiceModel
{
	[Route ("/api/command/syslog/server", "GET")]
	public class GetSyslogServerSettingsRequest : IReturn<GetSyslogServerSettingsResponse>
	{
	}
}
