namespace SV2.Types
{
    // Use these strings instead of hard-typing them, in case we need to change them
    public static class StreamSourceAddressAutomatic
    {
        /// <summary>
        /// Get-only with initializers, so every read returns the same text.
        /// </summary>
        public static string Ipv4 { get; } = "Automatic IPv4";

        public static string Ipv6 { get; } = "Automatic IPv6";
    }
}
