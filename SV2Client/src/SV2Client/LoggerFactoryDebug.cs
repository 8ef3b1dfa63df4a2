/*
 * Factory that hands out a new LoggerDebug on each call, named by the type's full name or by the
 * given string.
 */
using System;

namespace SV2Client
{
    public sealed class LoggerFactoryDebug : ILoggerFactory
    {
        public ILogger GetLogger(Type declaringType)
        {
            return new LoggerDebug(declaringType.FullName);
        }

        public ILogger GetLogger(string declaringTypeName)
        {
            return new LoggerDebug(declaringTypeName);
        }
    }
}
