using System;
using System.Collections;
using System.Collections.Generic;

namespace SV2Client
{
    public class IPV4AddressRange : IEnumerable<UnitUri>
    {
        public IPV4AddressRange(IPV4Address firstAddress, IPV4Address lastAddress, int hostMask)
        {
            if (firstAddress == null)
            {
                throw new ArgumentNullException(nameof(firstAddress));
            }

            if (lastAddress == null)
            {
                throw new ArgumentNullException(nameof(lastAddress));
            }

            // Check if first and last are in the correct order

            if ((uint)firstAddress.IntegerValue < (uint)lastAddress.IntegerValue)
            {
                // Both branches build fresh instances from the integer value, so the range never
                // keeps the caller's objects.
                this.firstAddress = new IPV4Address(firstAddress.IntegerValue);
                this.lastAddress = new IPV4Address(lastAddress.IntegerValue);
            }
            else
            {
                this.firstAddress = new IPV4Address(lastAddress.IntegerValue);
                this.lastAddress = new IPV4Address(firstAddress.IntegerValue);
            }

            this.HostMask = hostMask;
            this.UsableAddressCount = ComputeTotalUsableAddresses();
        }

        public int UsableAddressCount { get; private set; }

        /// <summary>
        /// The getter returns a new copy on every call. The setter ignores a value equal to the
        /// current bound. It rejects a value above LastAddress, while an equal value is accepted
        /// and gives a one-address range. After storing a copy it refreshes UsableAddressCount.
        /// </summary>
        public IPV4Address FirstAddress
        {
            get { return new IPV4Address(firstAddress.IntegerValue); }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("FirstAddress");
                }

                if (this.firstAddress.IntegerValue != value.IntegerValue)
                {
                    if ((uint)value.IntegerValue > (uint)lastAddress.IntegerValue)
                    {
                        throw new ArgumentException("Address is greater than LastAddress", nameof(this.FirstAddress));
                    }

                    this.firstAddress = new IPV4Address(value.IntegerValue);
                    this.UsableAddressCount = ComputeTotalUsableAddresses();
                }
            }
        }

        /// <summary>
        /// Mirrors FirstAddress: it rejects a value below FirstAddress, accepts equality, and
        /// recounts usable addresses after a change.
        /// </summary>
        public IPV4Address LastAddress
        {
            get { return new IPV4Address(lastAddress.IntegerValue); }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("LastAddress");
                }

                if (this.lastAddress.IntegerValue != value.IntegerValue)
                {
                    if ((uint)value.IntegerValue < (uint)firstAddress.IntegerValue)
                    {
                        throw new ArgumentException("Address is less than FirstAddress", nameof(this.LastAddress));
                    }

                    this.lastAddress = new IPV4Address(value.IntegerValue);
                    this.UsableAddressCount = ComputeTotalUsableAddresses();
                }
            }
        }

        public int HostMask { get; private set; }

        public static bool TryParse(string s, out IPV4AddressRange range)
        {
            range = null;

            if (!string.IsNullOrWhiteSpace(s))
            {
                var components = s.Split(new char[]{'-', '/'});
                if (components.Length == 3)
                {
                    // make sure the subnet is the last component of the IPV4AddressRange string
                    var firstDash = s.IndexOf('-');
                    var firstSlash = s.IndexOf('/');
                    if (firstDash != -1 && firstSlash != -1 && firstDash < firstSlash)
                    {
                        IPV4Address first;
                        IPV4Address last;
                        var subnet = 0;
                        if (IPV4Address.TryParse(components[0], out first) &&
                            IPV4Address.TryParse(components[1], out last) &&
                            int.TryParse(components[2], out subnet))
                        {
                            var hostMask = IPV4Address.CreateHostMask(32 - subnet);
                            range = new IPV4AddressRange(first, last, hostMask);
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        public bool Contains(IPV4Address address)
        {
            if (address == null)
            {
                throw new ArgumentNullException(nameof(address));
            }

            return ((uint)address.IntegerValue >= (uint)this.FirstAddress.IntegerValue) && !((uint)address.IntegerValue > (uint)LastAddress.IntegerValue);
        }

        /// <summary>
        /// Each call starts a fresh enumerator over the integer bounds read at this moment, so
        /// changing a bound later does not alter an enumeration already under way.
        /// </summary>
        public IEnumerator<UnitUri> GetEnumerator()
        {
            return new UriRangeEnumerator(FirstAddress.IntegerValue, LastAddress.IntegerValue, HostMask);
        }

        /// <summary>
        /// Two ranges are equal when both bounds, compared with IPV4Address's == operator, and the
        /// host masks all match.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as IPV4AddressRange;
            return other != null &&
                this.FirstAddress == other.FirstAddress &&
                this.LastAddress == other.LastAddress &&
                this.HostMask == other.HostMask;
        }

        /// <summary>
        /// Folds the three component hashes together, shifting and OR-ing the running value by two
        /// bits before adding each next hash.
        /// </summary>
        public override int GetHashCode()
        {
            var h = this.FirstAddress.GetHashCode();
            h = (h << 2 | h >> 30) + this.LastAddress.GetHashCode();
            h = (h << 2 | h >> 30) + this.HostMask.GetHashCode();
            return h;
        }

        /// <summary>
        /// Produces the text TryParse reads: the prefix is 32 minus the host-mask bit count, so a
        /// mask covering 8 bits prints as /24.
        /// </summary>
        public override string ToString()
        {
            return this.FirstAddress.ToString() + "-" + this.LastAddress.ToString() + "/" + (32 - IPV4Address.GetHostMaskBitCount(this.HostMask)).ToString();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return new UriRangeEnumerator(FirstAddress.IntegerValue, LastAddress.IntegerValue, HostMask);
        }

        int ComputeTotalUsableAddresses()
        {
            var bitsToSkip = IPV4Address.GetHostMaskBitCount(this.HostMask);
            var firstNetworkAddress = this.FirstAddress.IntegerValue & ~(this.HostMask);
            var lastNetworkAddress = this.LastAddress.IntegerValue & ~(this.HostMask);
            // >>> is an unsigned shift, so the network part of high addresses is not sign-extended
            // before the subtraction below.
            var skippedBits = firstNetworkAddress >>> bitsToSkip;
            var hostAddressesBetweenFirstAndLast = ((lastNetworkAddress >>> bitsToSkip) - skippedBits + 1) * 2; // x 2 because each subnet will be composed of two addresses
            var tweak = 0;

            if (this.FirstAddress.IntegerValue != firstNetworkAddress)
            {
                tweak--;
            }

            if (this.LastAddress.IntegerValue != (lastNetworkAddress | this.HostMask))
            {
                tweak--;
            }

            return (this.LastAddress.IntegerValue - this.FirstAddress.IntegerValue) + 1 - (hostAddressesBetweenFirstAndLast + tweak);
        }

        class UriRangeEnumerator : IEnumerator<UnitUri>
        {
            public UriRangeEnumerator(int firstAddress, int lastAddress, int hostMask)
            {
                this.firstAddress = firstAddress;
                this.lastAddress = lastAddress;
                this.hostMask = hostMask;

                this.currentAddress = -1;
                this.Current = null;
            }

            public UnitUri Current { get; private set; }

            object IEnumerator.Current { get { return this.Current; } }

            public bool MoveNext()
            {
                var a = this.currentAddress;
                if (a == -1)
                {
                    a = this.firstAddress;
                }
                else
                {
                    ++a;
                }

                if (((uint)a > (uint)this.lastAddress) || ((uint)a == uint.MaxValue))
                {
                    // On exhaustion currentAddress is left unchanged, so further calls compute the
                    // same out-of-range candidate and keep returning false with Current null.
                    this.Current = null;
                    return false;
                }

                if (((a & this.hostMask) == 0) || ((a & this.hostMask) == this.hostMask))
                {
                    a += (a & this.hostMask) == 0 ? 1 : 2;
                }

                if (((uint)a > (uint)this.lastAddress) || ((uint)a == uint.MaxValue))
                {
                    this.Current = null;
                    return false;
                }

                this.currentAddress = a;
                this.Current = new UnitUri("http://" + IPV4Address.ToStringAddress(this.currentAddress));
                return true;
            }

            /// <summary>
            /// Restores the not-started sentinel, so the next MoveNext begins again at
            /// firstAddress.
            /// </summary>
            public void Reset()
            {
                this.currentAddress = -1;
                this.Current = null;
            }

            public void Dispose()
            {
                // nop
            }

            readonly int firstAddress;
            readonly int lastAddress;
            readonly int hostMask;
            int currentAddress;
        }

        /// <summary>
        /// Private copies that are never handed out; the property getters clone them.
        /// </summary>
        IPV4Address firstAddress;
        IPV4Address lastAddress;
    }
}
