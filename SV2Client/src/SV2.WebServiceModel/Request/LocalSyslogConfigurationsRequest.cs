/*
 * PUTs several local syslog configurations on the processes route; a single Result answers the
 * whole batch.
 */
using System.Collections.Generic;
using ServiceStack;
using SV2.Types;

namespace SV2.WebServiceModel
{
	[Route ("/api/command/syslog/local/processes", "PUT")]
	public class LocalSyslogConfigurationsRequest : IReturn<Result>
	{
		public IEnumerable<LocalSyslogConfiguration> Configurations { get; set; }
	}
}
