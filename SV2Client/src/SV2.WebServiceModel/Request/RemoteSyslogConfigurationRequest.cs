/*
 * PUTs one remote syslog configuration and expects a plain Result back.
 */
using ServiceStack;
using SV2.Types;

namespace SV2.WebServiceModel
{
	[Route ("/api/command/syslog/remote", "PUT")]
	public class RemoteSyslogConfigurationRequest : IReturn<Result>
	{
		public RemoteSyslogConfiguration	Configuration { get; set; }
	}
}
