/*
 * Process-wide logging settings: the logger factory, the separator placed between log fields, and
 * the LogLevel threshold, which start as null, " | " and Error. The factory is created lazily as
 * LoggerFactoryDebug under a lock with a second null check, so concurrent first reads build only
 * one. Assigning null makes the next read create a fresh LoggerFactoryDebug.
 */
using System;

namespace SV2Client
{
    public static class LoggerManager
    {
        static ILoggerFactory factory;
        static object factorySyncLock;

        static LoggerManager()
        {
            factory = null;
            factorySyncLock = new object();
            LogLevel = LogLevel.Error;
            Separator = " | ";
        }

        public static ILoggerFactory LoggerFactory
        {
            get
            {
                if (factory == null)
                {
                    lock (factorySyncLock)
                    {
                        if (factory == null)
                        {
                            factory = new LoggerFactoryDebug();
                        }
                    }
                }

                return factory;
            }

            set
            {
                lock (factorySyncLock)
                {
                    factory = value;
                }
            }
        }

        public static string Separator { get; set; }

        public static LogLevel LogLevel { get; set; }

        public static ILogger GetLogger(Type declaringType)
        {
            return LoggerFactory.GetLogger(declaringType);
        }

        public static ILogger GetLogger(string declaringTypeName)
        {
            return LoggerFactory.GetLogger(declaringTypeName);
        }
    }
}
