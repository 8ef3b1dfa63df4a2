/*
 * Holds one process-wide Autofac container. Initialize may assign it only while none is held, and
 * Dispose disposes and clears it, after which Initialize can be called again.
 */
using System;
using Autofac;

namespace SV2Client
{
    internal static class IoCContainer
    {
        public static IContainer Instance { get; private set; }

        public static void Initialize(IContainer container)
        {
            if (IoCContainer.Instance != null)
            {
                throw new InvalidOperationException("Assigning an IoCContainer instance when an instance is already assigned isn't allowed.");
            }

            IoCContainer.Instance = container;
        }

        public static void Dispose()
        {
            IoCContainer.Instance?.Dispose();
            IoCContainer.Instance = null;
        }
    }
}
