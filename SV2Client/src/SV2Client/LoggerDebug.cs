/*
 * ILogger that writes through System.Diagnostics.Trace, so output reaches whatever trace listeners
 * are configured. Each line joins the level prefix, declaring type name, caller member name and
 * message with LoggerManager.Separator. With the default separator that gives, for example, "WARN
 * | SV2Client.KnownUnit | UpdateURN | text". Every method first compares LoggerManager.LogLevel
 * with a threshold for its level and returns without writing when filtered out. The Format
 * variants omit the caller name and hand the prefixed format string to string.Format.
 */
using System;
using System.Runtime.CompilerServices;

[assembly:InternalsVisibleTo("SV2Client.Tests")]

namespace SV2Client
{
    // Debug implementation of ILogger
    internal sealed class LoggerDebug : LoggerBase
    {
        /// <summary>
        /// Level labels placed at the start of every line.
        /// </summary>
        const string DebugPrefix = "DEBUG";
        const string InfoPrefix = "INFO";
        const string WarnPrefix = "WARN";
        const string ErrorPrefix = "ERROR";
        const string FatalPrefix = "FATAL";

        /// <summary>
        /// The name is stored as given; a null name simply leaves that segment of each line empty.
        /// </summary>
        public LoggerDebug(string declaringTypeName)
        {
            this.declaringTypeName = declaringTypeName;
        }

        /// <summary>
        /// Skips output when LogLevel is at or below the OR of Info, Warning, Error and Fatal. Each
        /// higher level drops one flag from that threshold, so which settings pass depends on the
        /// numeric LogLevel values.
        /// </summary>
        public override void Debug(object message, [CallerMemberName] string callSite = "")
        {
            if (LoggerManager.LogLevel <= (LogLevel.Info|LogLevel.Warning|LogLevel.Error|LogLevel.Fatal))
            {
                return;
            }
            var log = DebugPrefix+Separator+this.declaringTypeName+Separator+callSite+Separator+message;
            Log(log);
        }

        /// <summary>
        /// Same filter as the plain overload; the exception text is appended to the message on a
        /// new line.
        /// </summary>
        public override void Debug(object message, Exception ex, [CallerMemberName] string callSite = "")
        {
            if (LoggerManager.LogLevel <= (LogLevel.Info|LogLevel.Warning|LogLevel.Error|LogLevel.Fatal))
            {
                return;
            }
            var log = DebugPrefix+Separator+this.declaringTypeName+Separator+callSite+Separator+message;
            Log(log, ex);
        }

        /// <summary>
        /// No caller name is added here because a params parameter must come last, leaving no place
        /// for a CallerMemberName parameter.
        /// </summary>
        public override void DebugFormat(string format, params object[] args)
        {
            if (LoggerManager.LogLevel <= (LogLevel.Info|LogLevel.Warning|LogLevel.Error|LogLevel.Fatal))
            {
                return;
            }
            var f = DebugPrefix+Separator+this.declaringTypeName+Separator+format;
            LogFormat(f, args);
        }

        /// <summary>
        /// Info passes only when LogLevel is above the OR of Warning, Error and Fatal.
        /// </summary>
        public override void Info(object message, [CallerMemberName] string callSite = "")
        {
            if (LoggerManager.LogLevel <= (LogLevel.Warning|LogLevel.Error|LogLevel.Fatal))
            {
                return;
            }
            var log = InfoPrefix+Separator+this.declaringTypeName+Separator+callSite+Separator+message;
            Log(log);
        }

        public override void Info(object message, Exception ex, [CallerMemberName] string callSite = "")
        {
            if (LoggerManager.LogLevel <= (LogLevel.Warning|LogLevel.Error|LogLevel.Fatal))
            {
                return;
            }
            var log = InfoPrefix+Separator+this.declaringTypeName+Separator+callSite+Separator+message;
            Log(log, ex);
        }

        public override void InfoFormat(string format, params object[] args)
        {
            if (LoggerManager.LogLevel <= (LogLevel.Warning|LogLevel.Error|LogLevel.Fatal))
            {
                return;
            }
            var f = InfoPrefix+Separator+this.declaringTypeName+Separator+format;
            LogFormat(f, args);
        }

        /// <summary>
        /// Warn passes only when LogLevel is above the OR of Error and Fatal.
        /// </summary>
        public override void Warn(object message, [CallerMemberName] string callSite = "")
        {
            if (LoggerManager.LogLevel <= (LogLevel.Error|LogLevel.Fatal))
            {
                return;
            }
            var log = WarnPrefix+Separator+this.declaringTypeName+Separator+callSite+Separator+message;
            Log(log);
        }

        public override void Warn(object message, Exception ex, [CallerMemberName] string callSite = "")
        {
            if (LoggerManager.LogLevel <= (LogLevel.Error|LogLevel.Fatal))
            {
                return;
            }
            var log = WarnPrefix+Separator+this.declaringTypeName+Separator+callSite+Separator+message;
            Log(log, ex);
        }

        public override void WarnFormat(string format, params object[] args)
        {
            if (LoggerManager.LogLevel <= (LogLevel.Error|LogLevel.Fatal))
            {
                return;
            }
            var f = WarnPrefix+Separator+this.declaringTypeName+Separator+format;
            LogFormat(f, args);
        }

        /// <summary>
        /// Error passes only when LogLevel is above Fatal.
        /// </summary>
        public override void Error(object message, [CallerMemberName] string callSite = "")
        {
            if (LoggerManager.LogLevel <= (LogLevel.Fatal))
            {
                return;
            }
            var log = ErrorPrefix+Separator+this.declaringTypeName+Separator+callSite+Separator+message;
            Log(log);
        }

        public override void Error(object message, Exception ex, [CallerMemberName] string callSite = "")
        {
            if (LoggerManager.LogLevel <= (LogLevel.Fatal))
            {
                return;
            }
            var log = ErrorPrefix+Separator+this.declaringTypeName+Separator+callSite+Separator+message;
            Log(log, ex);
        }

        public override void ErrorFormat(string format, params object[] args)
        {
            if (LoggerManager.LogLevel <= (LogLevel.Fatal))
            {
                return;
            }
            var f = ErrorPrefix+Separator+this.declaringTypeName+Separator+format;
            LogFormat(f, args);
        }

        /// <summary>
        /// Fatal uses a strict less-than test, unlike the other levels, so a LogLevel equal to
        /// Fatal still writes.
        /// </summary>
        public override void Fatal(string message, [CallerMemberName] string callSite = "")
        {
            if (LoggerManager.LogLevel < LogLevel.Fatal)
            {
                return;
            }
            var log = FatalPrefix+Separator+this.declaringTypeName+Separator+callSite+Separator+message;
            Log(log);
        }

        public override void Fatal(string message, Exception ex, [CallerMemberName] string callSite = "")
        {
            if (LoggerManager.LogLevel < LogLevel.Fatal)
            {
                return;
            }
            var log = FatalPrefix+Separator+this.declaringTypeName+Separator+callSite+Separator+message;
            Log(log, ex);
        }

        public override void FatalFormat(string format, params object[] args)
        {
            if (LoggerManager.LogLevel < LogLevel.Fatal)
            {
                return;
            }
            var f = FatalPrefix+Separator+this.declaringTypeName+Separator+format;
            LogFormat(f, args);
        }

        /// <summary>
        /// A null message writes nothing at all.
        /// </summary>
        void Log(object message)
        {
            if (message != null)
            {
                System.Diagnostics.Trace.WriteLine(message.ToString());
            }
        }

        /// <summary>
        /// Unlike the single-argument Log, a null message still writes a line, carrying only the
        /// exception text when ex is set; with both null an empty line is written.
        /// </summary>
        void Log(object message, Exception ex)
        {
            var log = string.Empty;
            if (message != null)
            {
                log = message.ToString();
            }

            if (ex != null)
            {
                log += Environment.NewLine+" exception: "+ex.ToString();
            }

            System.Diagnostics.Trace.WriteLine(log);
        }

        /// <summary>
        /// string.Format throws FormatException when the format refers to an argument index that
        /// args does not supply.
        /// </summary>
        void LogFormat(string format, params object[] args)
        {
            System.Diagnostics.Trace.WriteLine(string.Format(format, args));
        }

        string declaringTypeName;
    }
}
