using System;
using System.Runtime.CompilerServices;
using log4net;
using log4net.Config;
using Utilities;

namespace SV2Client
{
    /// <summary>
    /// Prefixes every entry with the declaring type name given at construction and, for non-format
    /// calls, the calling member, so all entries share one text layout.
    /// </summary>
    internal sealed class LoggerNet : LoggerBase
    {
        /// <summary>
        /// One log4net logger is shared by all instances. Its name is always this class, so
        /// filtering by logger name cannot tell callers apart; the message prefix carries that
        /// instead.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof (LoggerNet));
        private string declaringTypeName;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="declaringTypeName"></param>
        public LoggerNet(string declaringTypeName)
        {
            this.declaringTypeName = declaringTypeName;
        }

        /// <summary>
        /// Logs a debug message.
        /// </summary>
        public override void Debug(object message, [CallerMemberName] string callSite = "")
        {
            // Entry text is declaringTypeName, Separator, callSite, Separator, message. A null
            // message adds nothing after the last separator, since string concatenation treats
            // null as empty.
            LoggerNet.Log.Debug(this.declaringTypeName + LoggerManager.Separator + callSite + LoggerManager.Separator + message);
        }

        /// <summary>
        /// Logs a debug message with an exception.
        /// </summary>
        public override void Debug(object message, Exception ex, [CallerMemberName] string callSite = "")
        {
            // The exception goes to log4net as its own argument rather than into the text, so the
            // configured layout decides how it is rendered.
            LoggerNet.Log.Debug(this.declaringTypeName + LoggerManager.Separator + callSite + LoggerManager.Separator + message, ex);
        }

        /// <summary>
        /// Logs a formatted debug message.
        /// </summary>
        public override void DebugFormat(string format, params object[] args)
        {
            // Format variants carry no call site, because no optional CallerMemberName parameter
            // can follow a params array. Only the type prefix is added.
            LoggerNet.Log.DebugFormat(this.declaringTypeName + LoggerManager.Separator + format, args);
        }

        /// <summary>
        /// Logs an info message.
        /// </summary>
        public override void Info(object message, [CallerMemberName] string callSite = "")
        {
            LoggerNet.Log.Info(this.declaringTypeName + LoggerManager.Separator + callSite + LoggerManager.Separator + message);
        }

        /// <summary>
        /// Logs an info message with an exception.
        /// </summary>
        public override void Info(object message, Exception ex, [CallerMemberName] string callSite = "")
        {
            LoggerNet.Log.Info(this.declaringTypeName + LoggerManager.Separator + callSite + LoggerManager.Separator + message, ex);
        }

        /// <summary>
        /// Logs a formatted info message.
        /// </summary>
        public override void InfoFormat(string format, params object[] args)
        {
            LoggerNet.Log.InfoFormat(this.declaringTypeName + LoggerManager.Separator + format, args);
        }

        /// <summary>
        /// Logs a warning message.
        /// </summary>
        public override void Warn(object message, [CallerMemberName] string callSite = "")
        {
            LoggerNet.Log.Warn(this.declaringTypeName + LoggerManager.Separator + callSite + LoggerManager.Separator + message);
        }

        /// <summary>
        /// Logs a warning message with an exception.
        /// </summary>
        public override void Warn(object message, Exception ex, [CallerMemberName] string callSite = "")
        {
            LoggerNet.Log.Warn(this.declaringTypeName + LoggerManager.Separator + callSite + LoggerManager.Separator + message, ex);
        }

        /// <summary>
        /// Logs a formatted warning message.
        /// </summary>
        public override void WarnFormat(string format, params object[] args)
        {
            LoggerNet.Log.WarnFormat(this.declaringTypeName + LoggerManager.Separator + format, args);
        }

        /// <summary>
        /// Logs an error message.
        /// </summary>
        public override void Error(object message, [CallerMemberName] string callSite = "")
        {
            LoggerNet.Log.Error(this.declaringTypeName + LoggerManager.Separator + callSite + LoggerManager.Separator + message);
        }

        /// <summary>
        /// Logs an error message with an exception.
        /// </summary>
        public override void Error(object message, Exception ex, [CallerMemberName] string callSite = "")
        {
            LoggerNet.Log.Error(this.declaringTypeName + LoggerManager.Separator + callSite + LoggerManager.Separator + message, ex);
        }

        /// <summary>
        /// Logs a formatted error message.
        /// </summary>
        public override void ErrorFormat(string format,  params object[] args)
        {
            LoggerNet.Log.ErrorFormat(this.declaringTypeName + LoggerManager.Separator + format, args);
        }

        /// <summary>
        /// Logs a fatal message.
        /// </summary>
        public override void Fatal(string message, [CallerMemberName] string callSite = "")
        {
            // Unlike the other levels, Fatal takes a string message rather than an object.
            LoggerNet.Log.Fatal(this.declaringTypeName + LoggerManager.Separator + callSite + LoggerManager.Separator + message);
        }

        /// <summary>
        /// Logs a fatal message with an exception.
        /// </summary>
        public override void Fatal(string message, Exception ex, [CallerMemberName] string callSite = "")
        {
            LoggerNet.Log.Fatal(this.declaringTypeName + LoggerManager.Separator + callSite + LoggerManager.Separator + message, ex);
        }

        /// <summary>
        /// Logs a formatted fatal message.
        /// </summary>
        public override void FatalFormat(string format, params object[] args)
        {
            LoggerNet.Log.FatalFormat(this.declaringTypeName + LoggerManager.Separator + format, args);
        }
    }
}
