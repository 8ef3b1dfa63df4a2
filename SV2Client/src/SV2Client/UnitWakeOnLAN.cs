/*
 * Sends Wake-on-LAN magic packets for a MAC address by fanning out over every unicast address on
 * local interfaces that are up and not loopback. For each such address and for each of UDP ports 7
 * and 9, a separate task binds a socket to that local address. Each task sends the packet to the
 * destination three times, 100 ms apart, and when asked also sends it twenty times to the IPv4
 * limited broadcast address. Socket errors are logged as warnings and do not stop the other tasks,
 * and the method completes once every task has finished.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace SV2Client
{
    /// <summary>
    /// A small class to send a Wake-On-LAN packet.
    /// </summary>
    class UnitWakeOnLAN
    {
        private static readonly ILogger Log = LoggerManager.GetLogger(typeof(UnitWakeOnLAN));

        /// <summary>
        /// With 100 ms between sends, a unicast run lasts about 0.2 s and a broadcast run about 1.9
        /// s per socket.
        /// </summary>
        private static readonly int MaxNumberOfUnicastAttempts = 3;
        private static readonly int MaxNumberOfBroadcastAttempts = 20;

        /// <summary>
        /// Sends a Wake-On-LAN packet.
        /// </summary>
        /// <param name="macAddress">The PhysicalAddress of the device to send the packet to.</param>
        /// <param name="destinationAddress">The IP address to which the packet should be sent. Must not be null, or ArgumentNullException is thrown.</param>
        /// <param name="broadcastAlso">Whether the packet is also sent to the IPv4 broadcast address.</param>
        public static async Task WakeUpAsync(PhysicalAddress macAddress, IPAddress destinationAddress, bool broadcastAlso = false)
        {
            await WakeUpAsync(macAddress.GetAddressBytes(), destinationAddress, broadcastAlso).ConfigureAwait(false);
        }

        public static async Task WakeUpAsync(byte[] macAddress, IPAddress destinationAddress, bool broadcastAlso = false)
        {
            if (macAddress == null)
                throw new ArgumentNullException(nameof(macAddress), "MAC Address must be specified");
            if (macAddress.Length != 6)
                throw new ArgumentOutOfRangeException(nameof(macAddress), "MAC Address is always 6 bytes");
            if (destinationAddress == null)
                throw new ArgumentNullException(nameof(destinationAddress), "Destination IP address must be specified");

            List<byte> packet = new List<byte>();
            // The magic packet is six 0xFF bytes followed by the MAC repeated 16 times, giving 6 +
            // 16 × 6 = 102 bytes.
            packet.AddRange(new byte[] { 255, 255, 255, 255, 255, 255 });
            for (int i = 0; i < 16; i++)
                packet.AddRange(macAddress);

            List<int> allWolPorts = new List<int> { 7, 9 };
            List<Task> wolTasks = new List<Task>();

            foreach (var currentNetInterface in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (currentNetInterface.NetworkInterfaceType == NetworkInterfaceType.Loopback) continue;
                if (currentNetInterface.OperationalStatus != OperationalStatus.Up) continue;

                // Example: two interfaces that are up with three addresses between them give 3 × 2
                // ports = 6 tasks.
                foreach (var unicastAddress in currentNetInterface.GetIPProperties().UnicastAddresses)
                {
                    foreach (int port in allWolPorts)
                    {
                        wolTasks.Add(Task.Run(async () =>
                        {
                            // Port 0 lets the OS pick a free port, so the parallel sockets bound
                            // to one address don't collide.
                            const int localPort = 0; // let .NET decide
                            var localIpEndPoint = new IPEndPoint(unicastAddress.Address, localPort);
                            try
                            {
                                using (var client = new UdpClient(localIpEndPoint))
                                {
                                    // Connect on UDP only fixes the default remote endpoint, which
                                    // lets SendAsync omit it; no handshake takes place.
                                    client.Connect(destinationAddress, port);

                                    for (int iter = 0; iter < MaxNumberOfUnicastAttempts; ++iter)
                                    {
                                        await client.SendAsync(packet.ToArray(), packet.Count).ConfigureAwait(false);

                                        // The delay is skipped after the last send so the task
                                        // ends without idling.
                                        if (iter + 1 < MaxNumberOfUnicastAttempts)
                                            await Task.Delay(100).ConfigureAwait(false);
                                    }
                                }
                            }
                            catch (SocketException e)
                            {
                                Log.Warn($"{nameof(WakeUpAsync)} Socket Exception occurred.{Environment.NewLine}{e}", nameof(WakeUpAsync));
                            }

                            // The broadcast pass runs even when the unicast pass failed, because
                            // that failure was caught above.
                            if (broadcastAlso)
                            {
                                try
                                {
                                    using (var client = new UdpClient(localIpEndPoint))
                                    {
                                        // Broadcast must be enabled on the socket, or sending to
                                        // the broadcast address raises a SocketException.
                                        client.EnableBroadcast = true;
                                        client.Connect(IPAddress.Broadcast, port);

                                        for (int iter = 0; iter < MaxNumberOfBroadcastAttempts; ++iter)
                                        {
                                            await client.SendAsync(packet.ToArray(), packet.Count).ConfigureAwait(false);

                                            if (iter + 1 < MaxNumberOfBroadcastAttempts)
                                                await Task.Delay(100).ConfigureAwait(false);
                                        }
                                    }
                                }
                                catch (SocketException e)
                                {
                                    Log.Warn($"{nameof(WakeUpAsync)} Socket Exception occurred.{Environment.NewLine}{e}", nameof(WakeUpAsync));
                                }
                            }
                        }));
                    }
                }
            }

            // Any exception other than SocketException, from any task, surfaces here after all
            // tasks have ended.
            await Task.WhenAll(wolTasks).ConfigureAwait(false);
        }
    }
}
