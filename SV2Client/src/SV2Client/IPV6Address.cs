/*
 * Holds an IPv6 address as eight 16-bit groups with index 7 as the most significant:
 * ToStringAddress prints the array reversed, and the link-local, multicast and prefix checks read
 * from index 7 downward. TryParse fills a fresh array through IPAddressStringHelper and passes it
 * to the array constructor, which keeps its own copy.
 */
using System;
using System.Linq;
using Utilities.Internal.Shared;

namespace SV2Client
 {
	/// <summary>
    /// Represents an IPv6 address.
    /// </summary>
    public class IPV6Address
    {
        /// <summary>
        /// Stays null after the parameterless constructor, in which case ToString throws
        /// ArgumentNullException.
        /// </summary>
        private ushort[] address;
			 
        public IPV6Address() 
        { }

        public IPV6Address(ushort[] ushorts) 
        {
            if (ushorts.Length != 8) 
            {
                throw new ArgumentException("Short array must be exactly 8 short long", nameof(ushorts));
            }
            // Cloning keeps later changes to the caller's array out of this address.
            this.address = ushorts.Clone() as ushort[];
        }
        
        public static string ToStringAddress(ushort[] shorts)
        {
            if (shorts == null)
            {
                throw new ArgumentNullException("shorts");
            }
            if (shorts.Length != 8) 
            {
                throw new ArgumentException("Short array must be exactly 8 short long", "shorts");
            }

            // Groups are printed in lowercase hex without zero-padding or :: compression, so the
            // loopback prints as "0:0:0:0:0:0:0:1".
            return String.Join(":", Enumerable.Reverse(shorts).Select(s => s.ToString("x")));
        }
		
        public static bool TryParse(string s, out IPV6Address address)
        {
            address = null;

            UInt16[] octets = new UInt16[8];
            if (!IPAddressStringHelper.TryGetIPv6AddressBytes(s, octets)) 
            {
                return false;
            }
            address = new IPV6Address(octets);
            return true;
        }

        /// <summary>
        /// Same 32-bit low-bit mask as the IPv4 helper: 16 gives 0xFFFF.
        /// </summary>
        public static int CreateHostMask(int maskBitCount)
        {
            int mask = 0;
            for (int i = 0; i < Math.Min(maskBitCount, 32); i++) 
            {
                mask = (mask << 1) | 1;
            }
            return mask;   
        }

        public static int GetHostMaskBitCount(int hostMask)
        {
            int maskBits = 0;
            for (int i = 0; i < 32; i++)
            {
                int bitCheckVal = hostMask & 1;
                if (bitCheckVal != 1) 
                {
                    break;
                }
                maskBits ++;
                hostMask >>= 1;
            }

            return maskBits;
        }

        public override int GetHashCode()
        {
            int hashCode = 0;
            foreach (var value in this.address) 
            {
                // Each step shifts the running hash left by two, ORs in its value shifted right by
                // 30, and adds the next group.
                hashCode = (hashCode << 2 | hashCode >> 30) + value.GetHashCode();
            }
            return hashCode;
        }

        public override string ToString()
        {
            return ToStringAddress(this.address);
        }

        public bool IsInSameSubnet(IPV6Address otherAddress, uint subnetPrefixLength)
        {
            if (subnetPrefixLength > 128)
            {
                throw new ArgumentException("The subnet prefix length must be an integer between 1 through 128.", "subnetPrefixLength");
            }

            // A null otherAddress skips the comparison and the method returns true; prefix 0 also
            // returns true.
            if (otherAddress != null)
            {
                int i;
                // Whole groups covered by the prefix are compared exactly from index 7 down, then
                // the leftover bits of the next group under a mask. For prefix 70, groups 7 to 4
                // are compared, i is left at 3, and 0xFFFF << 10 keeps the top six bits (0xFC00)
                // of group 3. Prefix 128 compares all eight groups and leaves no partial group.
                int maskOctets = (int)subnetPrefixLength / 16;
                int maskBits = (int)subnetPrefixLength % 16;

                for (i = 7; i > 7 - maskOctets; i--)
                {
                    if (this.address[i] != otherAddress.address[i])
                    {
                        return false;
                    }
                }

                if (maskBits != 0)
                {
                    uint mask = (uint)0xFFFF << (16 - maskBits);
                    if ((this.address[i] & mask) != (otherAddress.address[i] & mask))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        public bool IsAddressReserved(uint subnetPrefixLength)
        {
            bool result = false;
            // Counted as reserved: all zeros, the loopback (only index 0 set to 1), or any address
            // whose top byte is 0xFF.
            if (this.address[0] == 0x0000 && this.address[1] == 0x0000 && this.address[2] == 0x0000 && this.address[3] == 0x0000 &&
                this.address[4] == 0x0000 && this.address[5] == 0x0000 && this.address[6] == 0x0000 && this.address[7] == 0x0000 )
            {
                result = true;
            }
            if (this.address[0] == 0x0001 && this.address[1] == 0x0000 && this.address[2] == 0x0000 && this.address[3] == 0x0000 &&
                this.address[4] == 0x0000 && this.address[5] == 0x0000 && this.address[6] == 0x0000 && this.address[7] == 0x0000 )
            {
                result = true;
            }
            if ((this.address[7] & 0xFF00) == 0xFF00)
            {
                result = true;
            }

            return result;
        }

        public bool IsLinkLocalAddress()
        {
            // Tests the top ten bits against fe80::/10.
            return (this.address[7] & 0xFFC0) == 0xFE80;
        }
    }
}
