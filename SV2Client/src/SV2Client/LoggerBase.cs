/*
 * Abstract base for ILogger implementations, fixing the Debug, Info, Warn, Error and Fatal method
 * set. Each non-format overload takes a callSite that the compiler fills with the calling member's
 * name through CallerMemberName; the Format overloads take none. Separator reads
 * LoggerManager.Separator at each use, so changing it affects existing loggers at once.
 */
using System;
using System.Runtime.CompilerServices;

namespace SV2Client
{
    public abstract class LoggerBase : ILogger
    {
        public abstract void Debug(object message, [CallerMemberName] string callSite = "");
        public abstract void Debug(object message, Exception ex, [CallerMemberName] string callSite = "");
        public abstract void DebugFormat(string format, params object[] args);

        public abstract void Info(object message, [CallerMemberName] string callSite = "");
        public abstract void Info(object message, Exception ex, [CallerMemberName] string callSite = "");
        public abstract void InfoFormat(string format, params object[] args);

        public abstract void Warn(object message, [CallerMemberName] string callSite = "");
        public abstract void Warn(object message, Exception ex, [CallerMemberName] string callSite = "");
        public abstract void WarnFormat(string format, params object[] args);

        public abstract void Error(object message, [CallerMemberName] string callSite = "");
        public abstract void Error(object message, Exception ex, [CallerMemberName] string callSite = "");
        public abstract void ErrorFormat(string format, params object[] args);

        public abstract void Fatal(string message, [CallerMemberName] string callSite = "");
        public abstract void Fatal(string message, Exception ex, [CallerMemberName] string callSite = "");
        public abstract void FatalFormat(string format, params object[] args);

        public string Separator { get { return LoggerManager.Separator; } }

        /// <summary>
        /// Returns the name of the member that calls it, because the compiler supplies callSite; a
        /// caller may pass its own string instead.
        /// </summary>
        public string GetCallSite([CallerMemberName] string callSite = "")
        {
            return callSite;
        }
   }
}
