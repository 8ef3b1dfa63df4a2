using System;
using System.Runtime.CompilerServices;

namespace SV2Client
{
    /// <summary>
    /// CallerMemberName fills callSite with the calling member's name at compile time, so callers
    /// normally omit it.
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// Output assignment separator
        /// </summary>
        string Separator { get; }

        /// <summary>
        /// Utility method to extract the call site of the caller of the log entry
        /// </summary>
        string GetCallSite([CallerMemberName] string callSite = "");

        // Debug Level Statements
        void Debug(object message, [CallerMemberName] string callSite = "");
        void Debug(object message, Exception ex, [CallerMemberName] string callSite = "");
        /// <summary>
        /// There is no callSite parameter here because a params array must come last and cannot be
        /// followed by an optional parameter.
        /// </summary>
        void DebugFormat(string format, params object[] args);

        // Info Level Statements
        void Info(object message, [CallerMemberName] string callSite = "");
        void Info(object message, Exception ex, [CallerMemberName] string callSite = "");
        void InfoFormat(string format, params object[] args);

        // Warn Level Statements
        void Warn(object message, [CallerMemberName] string callSite = "");
        void Warn(object message, Exception ex, [CallerMemberName] string callSite = "");
        void WarnFormat(string format, params object[] args);

        // Error Level Statements
        void Error(object message, [CallerMemberName] string callSite = "");
        void Error(object message, Exception ex, [CallerMemberName] string callSite = "");
        void ErrorFormat(string format, params object[] args);

        // Fatal Level Statements
        void Fatal(string message, [CallerMemberName] string callSite = "");
        /// <summary>
        /// Unlike the other levels, Fatal takes a string message, not an object.
        /// </summary>
        void Fatal(string message, Exception ex, [CallerMemberName] string callSite = "");
        void FatalFormat(string format, params object[] args);
    }
}
