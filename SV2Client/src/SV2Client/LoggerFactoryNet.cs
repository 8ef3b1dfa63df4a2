using System;
using System.Reflection;
using log4net;
using log4net.Config;
using log4net.Repository;

namespace SV2Client
{
    public sealed class LoggerFactoryNet : ILoggerFactory
    {
        /// <summary>
        /// The static constructor runs once, before the first logger is created, so the executing
        /// assembly's log4net repository is configured from the XML settings before any LoggerNet
        /// writes.
        /// </summary>
        static LoggerFactoryNet()
        {
            var log4NetRepository = LogManager.GetRepository(Assembly.GetExecutingAssembly());
            XmlConfigurator.Configure(log4NetRepository);
        }

        /// <summary>
        /// Creates an instance of an ILogger based on the type name.
        /// </summary>
        /// <param name="declaringType"></param>
        /// <returns></returns>
        public ILogger GetLogger(Type declaringType)
        {
            return new LoggerNet(declaringType.FullName);
        }

        /// <summary>
        /// Creates an instance of an ILogger based on the name.
        /// </summary>
        /// <param name="declaringTypeName"></param>
        /// <returns></returns>
        public ILogger GetLogger(string declaringTypeName)
        {
            return new LoggerNet(declaringTypeName);
        }       

    }
}
