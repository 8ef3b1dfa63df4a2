/*
 * Extends the local syslog configuration with a remote host URI and port, both serialized.
 */
using System;
using System.Runtime.Serialization;

namespace SV2.Types
{
	[DataContract]
	public class RemoteSyslogConfiguration : LocalSyslogConfiguration
	{
		#region Properties

		[DataMember]
		public Uri Host { get; set; }

		[DataMember]
		public int Port { get; set; }
		#endregion
	}
}
