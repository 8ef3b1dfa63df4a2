/*
 * PUTs several remote syslog configurations on the processes route; one Result answers the whole
 * batch.
 */
using System.Collections.Generic;
using ServiceStack;
using SV2.Types;

namespace SV2.WebServiceModel
{
	[Route ("/api/command/syslog/remote/processes", "PUT")]
	public class RemoteSyslogConfigurationsRequest : IReturn<Result>
	{
		public IEnumerable<RemoteSyslogConfiguration> Configurations { get; set; }
	}
}
