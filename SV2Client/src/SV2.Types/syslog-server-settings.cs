/*
 * Syslog forwarding settings: which audit and auth log streams to send, the minimum level for
 * each, the server address and port, and a format flag.
 */
using System;
using System.Runtime.Serialization;

namespace SV2.Types
{
    [Serializable]
    [DataContract]
    public class SyslogServerSettings
    {
        [DataMember]
        public bool EnableAuditLogs { get; set; }

        [DataMember]
        public bool EnableAuthLogs { get; set; }

        [DataMember]
        public LogLevel AuditLogMinLevel { get; set; } = LogLevel.Info;

        [DataMember]
        public LogLevel AuthLogMinLevel { get; set; } = LogLevel.Info;

        [DataMember]
        public string ServerAddress { get; set; }

        /// <summary>
        /// The port is held as a string, and instances created with new start with "6514".
        /// </summary>
        [DataMember]
        public string ServerPort { get; set; } = "6514";

        [DataMember]
        public bool BsdFormat { get; set; }
    }
}
