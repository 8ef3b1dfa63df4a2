/*
 * Holds an IPv4 address as one 32-bit int whose top byte is the first dotted octet, and converts
 * it to and from dotted text. The octet properties read and replace single bytes of that int, the
 * ordering operators compare it as unsigned, and the subnet checks AND it with another address
 * used as a mask.
 */
using System;
using System.Net.Sockets;

namespace SV2Client 
{
    /// <summary>
    /// Represents an IPv4 address.
    /// </summary>
    public class IPV4Address
    {
        private int address;

        public IPV4Address() 
        { }

        public IPV4Address(int address) 
        {
            this.address = address;
        }

        public int IntegerValue 
        {
            get { return this.address; }
            set { this.address = value; }
        }

        public byte OctetA 
        {
            get { return (byte) (this.address >> 24); }
            set { this.address = (this.address & 0x00FFFFFF) | (value<<24); }
        }

        public byte OctetB 
        {
            get { return (byte) ((this.address >> 16) & 0xFF); }
            // The mask is cast unchecked because the literal 0xFF00FFFF exceeds int.MaxValue; the
            // other three octets are kept and the new byte is ORed into bits 16 to 23.
            set { this.address = (this.address & unchecked((int)0xFF00FFFF)) | (value<<16); }
        }

        public byte OctetC 
        {
            get { return (byte) ((this.address >> 8) & 0xFF); }
            set { this.address = (this.address & unchecked((int)0xFFFF00FF)) | (value<<8); }
        }

        public byte OctetD 
        {
            get { return (byte) (this.address & 0xFF); }
            set { this.address = (this.address & unchecked((int)0xFFFFFF00)) | value; }
        }

        /// <summary>
        /// Equal references, including both null, are equal; exactly one null is unequal; otherwise
        /// value equality decides through Equals.
        /// </summary>
        public static bool operator ==(IPV4Address left, IPV4Address right)
        {
            if (object.ReferenceEquals(left, right))
            {
                return true;
            }
            if ((object)left == null || (object)right == null) 
            {
                return false;
            }

            return left.Equals(right);
        }

        public static bool operator !=(IPV4Address left, IPV4Address right)
        {
            return !(left == right);
        }

        public static bool operator <(IPV4Address left, IPV4Address right)
        {
            uint? leftValue = left == null ? null : (uint?)left.address;
            uint? rightValue = right == null ? null : (uint?)right.address;
            return leftValue < rightValue && leftValue != null && rightValue != null;
        }

        public static bool operator <=(IPV4Address left, IPV4Address right)
        {
            // Same null handling as <, so two nulls give false here while == gives true.
            uint? leftValue = left == null ? null : (uint?)left.address;
            uint? rightValue = right == null ? null : (uint?)right.address;
            return leftValue <= rightValue && leftValue != null && rightValue != null;
        }

        public static bool operator >(IPV4Address left, IPV4Address right)
        {
            uint? leftValue = left == null ? null : (uint?)left.address;
            uint? rightValue = right == null ? null : (uint?)right.address;
            return leftValue > rightValue && leftValue != null && rightValue != null;
        }

        public static bool operator >=(IPV4Address left, IPV4Address right)
        {
            uint? leftValue = left == null ? null : (uint?)left.address;
            uint? rightValue = right == null ? null : (uint?)right.address;
            return leftValue >= rightValue && leftValue != null && rightValue != null;
        }

        public static string ToStringAddress(int address)
        {
            string stringAddress = string.Empty;
            for (int i = 3; i >= 0; i--)
            {
                stringAddress += ((address >> (i*8)) & 0x000000FF).ToString() + (i == 0 ? string.Empty : ".");
            }

            return stringAddress;
        }

        public static bool TryParse(string s, out IPV4Address address)
        {
            address = null;
            int addressInt = 0;
            if (!TryParse(s, out addressInt))
            {
                return false;
            }

            address = new IPV4Address(addressInt);
            return true;
        }

        public static bool TryParse(string s, out int address)
        {
            address = 0;
            bool result = true;
            string[] octets = s?.Split('.');
            if (octets != null && octets.Length == 4)
            {
                for (int i = 0; result && i < 4; i++)
                {
                    byte octetByte;
                    // Rejects an octet with a leading zero such as "01", while a lone "0" still
                    // parses.
                    if (octets[i].StartsWith("0") && octets[i].Length > 1)
                    {
                        result = false;
                    }
                    else if (byte.TryParse(octets[i], out octetByte))
                    {
                        address = (address << 8) + octetByte;
                    }
                    else
                    {
                        result = false;
                    }
                }
            }
            else
            {
                result = false;
            }

            if (!result)
            {
                address = 0;
            }
           
			return result;
        }
		
        public static int CreateHostMask(int maskBitCount)
        {
            int mask = 0;
            // Sets the lowest maskBitCount bits: 8 gives 0xFF, 32 or more gives -1 (all ones), and
            // zero or a negative count gives 0.
            for (int i = 0; i < Math.Min(maskBitCount, 32); i++) 
            {
                mask = (mask << 1) | 1;
            }
            return mask;   
        }

        public static int GetHostMaskBitCount(int hostMask)
        {
            int maskBits = 0;
            // Counts consecutive one-bits from the least significant bit and stops at the first
            // zero: 0xFF gives 8, 0xFF00 gives 0, and -1 gives 32.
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

        public override bool Equals(object obj)
        {
            IPV4Address ipV4Address = obj as IPV4Address;
            return this.Equals(ipV4Address);
        }

        public bool Equals(IPV4Address other)
        {
            if ((object)other == null) 
            {
                return false;    
            }
            if (ReferenceEquals(this, other)) 
            {
                return true;
            }
            
            // Requiring the same runtime type keeps a derived instance unequal to a base one
            // holding the same value.
            if (this.GetType() != other.GetType()) 
            {
                return false;
            }
          
            return this.address == other.address;
        }

        public override int GetHashCode()
        {
            return this.address.GetHashCode();
        }

        public override string ToString()
        {
            return ToStringAddress(this.address);
        }
        
        public bool IsInSameSubnet(IPV4Address otherAddress, IPV4Address hostMask)
        {
            // Both sides are ANDed with the mask's int and compared; a null address or mask gives
            // false.
            return otherAddress != null && hostMask != null && (this.address & hostMask.IntegerValue) == (otherAddress.IntegerValue & hostMask.IntegerValue);
        }

        public bool IsAddressReserved(IPV4Address subnetMask)
        {
            bool result = false;
            if (subnetMask != null) 
            {
                int notMask = ~subnetMask.address;
                int hostAddress = this.address & notMask;
                if (hostAddress == notMask || hostAddress == 1 || hostAddress == 0) 
                {
                    result = true;
                }              
            }

            return result;
        }

        public bool IsLinkLocalAddress()
        {
            return this.OctetA == 169 && this.OctetB == 254;
        }
    }
}
