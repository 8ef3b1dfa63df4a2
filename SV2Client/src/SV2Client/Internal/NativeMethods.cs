using System.Runtime.InteropServices;

namespace SV2Client
{
    /// <summary>
    /// Win32 IP helper declarations. The structs are passed by reference to native code, so field
    /// order and sizes must match the native layouts.
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// Same value as ADDRESS_FAMILY.AF_INET6; change both together.
        /// </summary>
        public const short AFINET6 = 23;

        public enum ADDRESS_FAMILY : ushort
        {
            AF_INET6 = 23
        }

        public enum NL_NEIGHBOR_STATE
        {
            /// <summary>
            /// Values follow the native enumeration; they are the numbers the native call writes
            /// into State.
            /// </summary>
            NlnsUnreachable = 0,
            NlnsIncomplete = 1,
            NlnsProbe = 2,
            NlnsDelay = 3,
            NlnsStale = 4,
            NlnsReachable = 5,
            NlnsPermanent = 6,
            NlnsMaximum = 7
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct In6_addr
        {
            /// <summary>
            /// The array must hold 16 bytes to match the native address.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] Byte;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct SOCKADDR_IN6
        {
            // address family (0/2=UNSPEC,AF_INET6=23)
            public ushort Family;        
            
            // port # in network byte order 
            public ushort Port; 

            // IPv6 flow information 
            public uint Flowinfo;     

            // 16-byte IPv6 address 
            public In6_addr Addr;        
            
            // Scope ID, which is a set of bits that allow an application to specify which zone the scopeid is for. See RFC 2553.             
            public uint Scopeid; 
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct SOCKADDR_INET
        {
           /// <summary>
           /// Only the IPv6 member of the native union is declared. Being the larger member, it
           /// gives the struct the union's size.
           /// </summary>
           public SOCKADDR_IN6 Ipv6;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct MIB_IPNET_ROW2
        {
            // IPv6Address
            public SOCKADDR_INET Address;  
            
            // InterfaceIndex 
            public uint InterfaceIndex; 
            
            // InterfaceLuid 
            public ulong InterfaceLuid;
            
            /// <summary>
            /// Fixed at 32 bytes by the native row. PhysicalAddressLength says how many of them are
            /// valid.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public byte[] PhysicalAddress;
            public uint PhysicalAddressLength;
            
            public NL_NEIGHBOR_STATE State;
            public byte Flags;
            public uint LastReachable;  // Seconds since last reachability confirmation
            public uint LastUnreachable;  // Seconds since last unreachability confirmation
        }
      
        // Resolves the physical address of a neighbor IP address entry.
        [DllImport("Iphlpapi.dll")]
        public static extern int ResolveIpNetEntry2(ref MIB_IPNET_ROW2 row, nint sourceAddress);

        // Sends an Address Resolution Protocol (ARP) request to the specified destination IPv4 address and obtains
        // the physical address used for mapping the specified IPv4 address.
        /* c declaration
         DWORD SendARP(
           IPAddr DestIP,
           IPAddr SrcIP,
           ULONG pMacAddr[2],
           PULONG pPhyAddrLen
         );
         */
        [DllImport("iphlpapi.dll", ExactSpelling = true)]
        public static extern int SendARP(
            int destIp,
            int srcIP,
            byte[] macAddr,
            ref uint physicalAddrLen);
    }
}
