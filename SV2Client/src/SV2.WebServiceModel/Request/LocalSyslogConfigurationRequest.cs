/*
 * PUTs one local syslog configuration and expects a plain Result back.
 */
using ServiceStack;
using SV2.Types;

namespace SV2.WebServiceModel
{
	[Route ("/api/command/syslog/local", "PUT")]
	public class LocalSyslogConfigurationRequest : IReturn<Result>
	{
		public LocalSyslogConfiguration	Configuration { get; set; }
	}
}
