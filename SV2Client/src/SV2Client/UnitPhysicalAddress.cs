/*
 * Chooses a MAC lookup by the running OS: Linux and macOS use the ARP-table reader, Windows uses
 * the native resolver, and any other platform throws NotSupportedException. The IPAddress overload
 * converts the address to text and reenters the string overload. MACAddressToFormattedString
 * renders a PhysicalAddress as uppercase hex pairs with no separators.
 */
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;

namespace SV2Client
{
    public static class UnitPhysicalAddress
    {
        public static Task<string> GetMACAddressAsync(string ip, CancellationToken token)
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux) ||
                RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
            {
                return UnitPhysicalAddressLinux.GetMACAddressAsync(ip, token);
            }
            else if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                return UnitPhysicalAddressWindows.GetMACAddressAsync(ip, token);
            }

            throw new System.NotSupportedException("Not supported on mobile platform");
        }

        public static Task<string> GetMACAddressAsync(IPAddress ip, CancellationToken token)
        {
            return GetMACAddressAsync(ip.ToString(), token);
        }

        public static string MACAddressToFormattedString(PhysicalAddress mac)
        {
            string hex = string.Empty;
            byte[] bytes = mac.GetAddressBytes();
            foreach (var @byte in bytes)
            {
                hex += @byte.ToString("X2");
            }

            // An address with no bytes leaves hex empty, which is replaced by twelve zeros to
            // match the lookups' not-found value. For example, bytes 00-1A-2B-3C-4D-5E give
            // 001A2B3C4D5E.
            return string.IsNullOrWhiteSpace(hex) ? @"000000000000" : hex;
        }
    }
}
