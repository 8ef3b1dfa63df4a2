/*
 * Finds the hardware address of an IP by scanning the kernel's ARP table text file, so it only
 * finds neighbours that are already cached there and sends no probe. The string overload parses
 * its argument and forwards it to the IPAddress overload. The result is twelve uppercase hex
 * digits, or twelve zeros when the address is absent, unresolved, or the token is cancelled.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace SV2Client
{
    internal static class UnitPhysicalAddressLinux
    {
        public static Task<string> GetMACAddressAsync(string ip, CancellationToken token)
        {
            // IPAddress.Parse throws FormatException on text that is not an IP address, before the
            // file is opened.
            return GetMACAddressAsync(IPAddress.Parse(ip), token);
        }

        public static async Task<string> GetMACAddressAsync(IPAddress ip, CancellationToken token)
        {
            //format of /proc/net/arp: IP address HW type Flags HW address Mask Device Ex. 192.168.1.1     0x1         0x2         68:A3:78:7C:C7:80     *        eth0

            string line = null;

            if (!token.IsCancellationRequested)
            {
                using (var file = new StreamReader(ArpPath))
                {
                    // skip the header line
                    await file.ReadLineAsync().ConfigureAwait(false);

                    var addressIP = ip.ToString();

                    // Cancellation is checked before each line, so a cancelled scan leaves the
                    // loop and returns the zero result instead of throwing.
                    while ((line = await file.ReadLineAsync().ConfigureAwait(false)) != null && !token.IsCancellationRequested)
                    {
                        string[] splits = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        if (splits[0] == addressIP)
                        {
                            // An all-zero hardware address marks an incomplete entry; skipping it
                            // lets a later line with the same IP still match.
                            if (splits.Length >= 4 && splits[3] != @"00:00:00:00:00:00")
                            {
                                // Example: a hardware column of 68:a3:78:7c:c7:80 becomes
                                // 68A3787CC780.
                                return splits[3].ToUpperInvariant().Replace(":", String.Empty);
                            }
                        }
                    }
                }
            }

            return @"000000000000";
        }

        private static readonly string ArpPath = "/proc/net/arp";
    }
}
