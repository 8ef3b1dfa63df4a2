/*
 * ILogger that discards every call, for places where a logger is required but no output is wanted.
 * Every override has an empty body, so no level check runs and nothing is formatted or written.
 * Arguments are still evaluated by the caller before each call.
 */
using System;
using System.Runtime.CompilerServices;

[assembly:InternalsVisibleTo("SV2Client.Tests")]

namespace SV2Client
{
    // Do nothing implementation of ILogger
    internal class LoggerStub : LoggerBase
    {
        /// <summary>
        /// The name is ignored and not stored, so a null name is accepted.
        /// </summary>
        public LoggerStub(string declaringTypeName)
        {
        }

        public override void Debug(object message, [CallerMemberName] string callSite = "")
        {
        }

        public override void Debug(object message, Exception ex, [CallerMemberName] string callSite = "")
        {
        }

        public override void DebugFormat(string format, params object[] args)
        {
        }

        public override void Info(object message, [CallerMemberName] string callSite = "")
        {
        }

        public override void Info(object message, Exception ex, [CallerMemberName] string callSite = "")
        {
        }

        public override void InfoFormat(string format, params object[] args)
        {
        }

        public override void Warn(object message, [CallerMemberName] string callSite = "")
        {
        }

        public override void Warn(object message, Exception ex, [CallerMemberName] string callSite = "")
        {
        }

        public override void WarnFormat(string format, params object[] args)
        {
        }

        public override void Error(object message, [CallerMemberName] string callSite = "")
        {
        }

        public override void Error(object message, Exception ex, [CallerMemberName] string callSite = "")
        {
        }

        public override void ErrorFormat(string format, params object[] args)
        {
        }

        public override void Fatal(string message, [CallerMemberName] string callSite = "")
        {
        }

        public override void Fatal(string message, Exception ex, [CallerMemberName] string callSite = "")
        {
        }

        /// <summary>
        /// FatalFormat never calls string.Format, so a mismatched format string does not throw
        /// here, unlike in LoggerDebug.
        /// </summary>
        public override void FatalFormat(string format, params object[] args)
        {
        }
    }
}
