/*
 * Turns an automatic source address placeholder into a concrete host. On Lan1 it uses a DNS host
 * name from the stream URIs, otherwise an IPv4 or IPv6 address from the matching interface. Any
 * other address passes through unchanged.
 */
namespace SV2.Types.Extensions
{
    using System;
    using System.Linq;

    public static class StreamSourceAddressAutomaticExtensions
    {
        public static string AutoIPFilter(this string address, NetworkInterfaceId lanId, System.Collections.Generic.IEnumerable<Uri> uris, params EthernetInterfaceInformation[] interfaces)
        {
            UriHostNameType? uriHostType = null;

            if (address == StreamSourceAddressAutomatic.Ipv4)
            {
                uriHostType = UriHostNameType.IPv4;
            }
            else if (address == StreamSourceAddressAutomatic.Ipv6)
            {
                uriHostType = UriHostNameType.IPv6;
            }

            if (uriHostType.HasValue)
            {
                // Send only DNS for both IPv4 and IPv6
                var dnsUri = uris.Where(p => p.HostNameType == UriHostNameType.Dns).FirstOrDefault();
                // The DNS shortcut applies only to Lan1. Other interfaces use their NIC address
                // even when a DNS URI exists.
                if ((lanId == NetworkInterfaceId.Lan1) && dnsUri != null)
                {
                    return dnsUri.Host;
                }

                return FetchAutoAdressFromNics(lanId, interfaces, uriHostType.Value);
            }
            else
            {
                return address;
            }
        }

        public static string FetchAutoAdressFromNics(NetworkInterfaceId lanId, EthernetInterfaceInformation[] interfaces, UriHostNameType uriHostName)
        {
            // Needs an interface whose InterfaceId matches lanId, because the address reads below
            // dereference nic.
            var nic = interfaces.FirstOrDefault(p => p.InterfaceId == lanId);
            switch (uriHostName)
            {
                case UriHostNameType.IPv4:
                    return nic.Ipv4Address;
                case UriHostNameType.IPv6:
                    // First try to find a non link-local IPv6 address
                    string result = nic.Ipv6Addresses.Find(x => !IsIPv6LinkLocalAddress(x));

                    // A link-local address is used only when no other address exists; if the list
                    // holds neither kind, the result is null.
                    if (string.IsNullOrWhiteSpace(result))
                    {
                        result = nic.Ipv6Addresses.Find(x => IsIPv6LinkLocalAddress(x));
                    }

                    return result;
                default:
                    return null;
            }
        }

        private static bool IsIPv6LinkLocalAddress(string address)
        {
            // Brackets and case are stripped first, so "[FE80::1]" is checked as "fe80::1". The
            // prefixes fe8 through feb cover the fe80::/10 link-local range.
            address = address.TrimStart('[').TrimEnd(']').ToLower();

            return address.Substring(0, 3) == "fe8" || address.Substring(0, 3) == "fe9" || address.Substring(0, 3) == "fea" || address.Substring(0, 3) == "feb";
        }
    }
}
