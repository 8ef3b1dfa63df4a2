using SV2Client;

namespace SV2Client 
{
    /// <summary>
    /// Various common IPv4 addresses.
    /// </summary>
    public static class IPV4CommonAddresses
    {
        /// <summary>
        /// Address representing loopback.
        /// </summary>
        public static readonly IPV4Address Loopback;
        /// <summary>
        /// Minimum multicast address.
        /// </summary>
        public static readonly IPV4Address MulticastMinimum;
        /// <summary>
        /// Maximum multicast address.
        /// </summary>
        public static readonly IPV4Address MulticastMaximum;

        /// <summary>
        /// Runs once, before first use of any field. The TryParse results are not checked, so each
        /// field holds whatever TryParse leaves in its out parameter.
        /// </summary>
        static IPV4CommonAddresses()
        {
            IPV4Address.TryParse("127.0.0.1", out Loopback);
            IPV4Address.TryParse("224.0.1.0", out MulticastMinimum);
            IPV4Address.TryParse("239.255.255.255", out MulticastMaximum);
        }
    }

    /// <summary>
    /// Various common IPv6 addresses.
    /// </summary>
    public static class IPV6CommonAddresses
    {
        /// <summary>
        /// Address representing loopback.
        /// </summary>
        public static readonly IPV6Address Loopback;
        
        /// <summary>
        /// As with the IPv4 addresses, this runs once and the TryParse result is not checked.
        /// </summary>
        static IPV6CommonAddresses()
        {
            IPV6Address.TryParse("::1", out Loopback);
        } 
    }
}
