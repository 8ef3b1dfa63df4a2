/*
 * Holds the settings for sending a stream as an MPEG-2 transport stream, built on top of the
 * shared streaming protocol settings base. Equality, hashing and the text form all use the same
 * selection rules. The routing scheme and the inherited IsNetworkInterfaceIPv6 flag pick which one
 * of the four address strings counts. The SRT flag decides whether encryption, latency and the
 * passphrase count at all. As a result, fields outside the chosen branch can differ between two
 * instances that still compare equal. Cloning first runs the base copy, then copies this class's
 * own fields into a fresh instance.
 */
namespace SV2.Types
{
    using System;
    using System.Globalization;
    using System.Runtime.Serialization;

    /// <summary>
    /// MPEG-2 Transport Stream settings.
    /// </summary>
    [DataContract]
    [Serializable]
    public class MPEG2TSSettings : StreamingProtocolSettingsBase, IEquatable<MPEG2TSSettings>, IDeepCloneable
    {
        #region Constructors

        /// <summary>
        /// A new instance defaults to multicast routing with a TTL of 16 and 40 ms latency. SRT
        /// stays off and both unicast addresses stay null, so Equals ignores them until the routing
        /// scheme changes.
        /// </summary>
        public MPEG2TSSettings()
        {
            // Protocol is declared on the base class, and setting it here tags every new instance
            // as MPEG-2 TS.
            Protocol = StreamingProtocol.MPEG2TS;
            RoutingScheme = RoutingScheme.Multicast;
            MulticastAddress = "224.30.20.10";
            IPv6MulticastAddress = "ff05::30:20:10"; //FF05::/16 for routing on a site basis
            TimeToLive = 16;
            Latency = 40;
        }

        #endregion


        #region Properties

        /// <summary>
        /// Routing mode of the stream (Mulicast or Unicast).
        /// </summary>
        [DataMember]
        public RoutingScheme RoutingScheme { get; set; }


        /// <summary>
        /// Address used when the routing mode is multicast.
        /// </summary>
        [DataMember]
        public string MulticastAddress { get; set; }

        /// <summary>
        /// IPv6 address used when the routing mode is multicast.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string IPv6MulticastAddress { get; set; }

        /// <summary>
        /// Unicast address where the stream will be routed.
        /// </summary>
        [DataMember]
        public string UnicastAddress { get; set; }


        /// <summary>
        /// IPv6 unicast address where the stream will be routed.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string IPv6UnicastAddress { get; set; }

        /// <summary>
        /// TTL set by the NIC.
        /// </summary>
        [DataMember]
        public int TimeToLive { get; set; }

        /// <summary>
        /// Whether to enable encryption of data
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool EnableSRT { get; set; }

        /// <summary>
        /// Type of Encryption used for transmission
        /// </summary>
        [DataMember(IsRequired = false)]
        public AES Encryption { get; set; }

        /// <summary>
        /// latency in milliseconds
        /// </summary>
        [DataMember(IsRequired = false)]
        public int Latency { get; set; }

        /// <summary>
        /// The passphrase is only compared, hashed or mentioned in text when EnableSRT is true and
        /// Encryption is not AES.AESNone.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string Passphrase { get; set; }

        #endregion

        #region Operators

        /// <summary>
        /// Tests for equality between two objects.
        /// </summary>
        /// <param name="left">Left-hand side operand.</param>
        /// <param name="right">Right-hand side operand.</param>
        /// <returns>True if left is equal to right; false otherwise.</returns>
        public static bool operator ==(MPEG2TSSettings left, MPEG2TSSettings right)
        {
            // Returns true for the same instance and also when both operands are null.
            if (ReferenceEquals(left, right))
            {
                return true;
            }

            // Exactly one null operand means not equal, and this check keeps Equals from ever
            // being called on a null left operand.
            if (ReferenceEquals(left, null) || ReferenceEquals(right, null))
            {
                return false;
            }

            return left.Equals(right);
        }


        /// <summary>
        /// Tests for disequality between two objects.
        /// </summary>
        /// <param name="left">Left-hand side operand.</param>
        /// <param name="right">Right-hand side operand.</param>
        /// <returns>True if left is unequal to right; false otherwise.</returns>
        public static bool operator !=(MPEG2TSSettings left, MPEG2TSSettings right)
        {
            return !(left == right);
        }

        #endregion

        #region Object Overloads

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return Equals(obj as MPEG2TSSettings);
        }


        /// <inheritdoc />
        public bool Equals(MPEG2TSSettings other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            if (GetType() != other.GetType())
            {
                return false;
            }

            // The inherited fields and the three fields that always count are compared first.
            // Every later check is guarded by same, so one mismatch here settles the result.
            var same = base.Equals(other) && RoutingScheme == other.RoutingScheme
                                          && TimeToLive == other.TimeToLive
                                          && EnableSRT == other.EnableSRT;

            // The branch follows this instance's flags. For example, two IPv4 multicast settings
            // whose UnicastAddress values differ still compare equal, because only
            // MulticastAddress is checked.
            if (same && RoutingScheme == RoutingScheme.Multicast)
            {
                if (same && IsNetworkInterfaceIPv6)
                {
                    same = IPv6MulticastAddress == other.IPv6MulticastAddress;
                }
                else
                {
                    same = MulticastAddress == other.MulticastAddress;
                }
            }
            else if (same)
            {
                // Any routing scheme other than Multicast is handled as unicast.
                if (IsNetworkInterfaceIPv6)
                {
                    same = IPv6UnicastAddress == other.IPv6UnicastAddress;
                }
                else
                {
                    same = UnicastAddress == other.UnicastAddress;
                }
            }

            // With SRT off, Encryption, Latency and Passphrase are ignored entirely.
            if (same && EnableSRT)
            {
                same = Encryption == other.Encryption && Latency == other.Latency;

                // A differing passphrase only matters once encryption is actually selected.
                if (same && Encryption != AES.AESNone)
                {
                    same = Passphrase == other.Passphrase;
                }
            }

            return same;
        }


        /// <inheritdoc />
        public override int GetHashCode()
        {
            unchecked
            {
                // The hash follows the same gating as Equals, so objects that compare equal get
                // equal hashes. Any field that Equals skips must also stay out of the hash, and
                // any field added to Equals must be added here.
                var hash = base.GetHashCode();
                // Each step shifts the running hash left by two bits, ORs in its upper bits and
                // adds the next field's hash. The unchecked block lets the additions wrap around
                // instead of throwing on overflow.
                hash = ((hash << 2) | (hash >> 30)) + RoutingScheme.GetHashCode();
                hash = ((hash << 2) | (hash >> 30)) + TimeToLive.GetHashCode();
                hash = ((hash << 2) | (hash >> 30)) + EnableSRT.GetHashCode();

                // Picks the same single address that Equals compares, using the same routing and
                // IPv6 tests.
                if (RoutingScheme == RoutingScheme.Multicast)
                {
                    if (IsNetworkInterfaceIPv6)
                    {
                        hash = ((hash << 2) | (hash >> 30)) + (IPv6MulticastAddress?.GetHashCode() ?? 0);
                    }
                    else
                    {
                        hash = ((hash << 2) | (hash >> 30)) + (MulticastAddress?.GetHashCode() ?? 0);
                    }
                }
                else
                {
                    if (IsNetworkInterfaceIPv6)
                    {
                        hash = ((hash << 2) | (hash >> 30)) + (IPv6UnicastAddress?.GetHashCode() ?? 0);
                    }
                    else
                    {
                        hash = ((hash << 2) | (hash >> 30)) + (UnicastAddress?.GetHashCode() ?? 0);
                    }
                }

                if (EnableSRT)
                {
                    hash = ((hash << 2) | (hash >> 30)) + Encryption.GetHashCode();
                    hash = ((hash << 2) | (hash >> 30)) + Latency.GetHashCode();

                    if (Encryption != AES.AESNone)
                    {
                        hash = ((hash << 2) | (hash >> 30)) + (Passphrase?.GetHashCode() ?? 0);
                    }
                    else
                    {
                        // With no encryption, the hash is still shifted once in place of the
                        // passphrase step, but nothing that depends on a field is added.
                        hash = (hash << 2) | (hash >> 30);
                    }
                }

                return hash;
            }
        }


        /// <inheritdoc />
        public override string ToString()
        {
            // The text starts from the base description, and this class's details are appended
            // after it.
            string str = base.ToString() + string.Format(CultureInfo.InvariantCulture, " Routing scheme: {0}", RoutingScheme);

            if (RoutingScheme == RoutingScheme.Multicast)
            {
                if (IsNetworkInterfaceIPv6)
                {
                    str += ", Multicast address = " + (string.IsNullOrWhiteSpace(IPv6MulticastAddress) ? "none" : IPv6MulticastAddress);
                }
                else
                {
                    str += ", Multicast address = " + (string.IsNullOrWhiteSpace(MulticastAddress) ? "none" : MulticastAddress);
                    
                }
            }
            else
            {
                if (IsNetworkInterfaceIPv6)
                {
                    str += ", Unicast address = " + (string.IsNullOrWhiteSpace(IPv6UnicastAddress) ? "none" : IPv6UnicastAddress);
                }
                else
                {
                    str += ", Unicast address = " + (string.IsNullOrWhiteSpace(UnicastAddress) ? "none" : UnicastAddress);
                }
            }
            str += ", TTL = " + TimeToLive.ToString();
            str += ", SRT = " + EnableSRT.ToString();

            if (EnableSRT)
            {
                str += ", AES = " + Encryption.ToString();
                str += ", Latency = " + Latency.ToString();
                if (Encryption != AES.AESNone)
                {
                    // The passphrase itself is never printed. A non-empty one shows as eight
                    // asterisks, and a null or empty one shows as nothing.
                    str += ", Passphrase = " + (string.IsNullOrEmpty(Passphrase) ? string.Empty : "********");
                }
            }

            return str;
        }

        #endregion


        #region IDeepCloneable Interface

        /// <inheritdoc />
        public override object DeepClone()
        {
            // The constructor defaults of the fresh instance are all overwritten by the protected
            // overload below.
            return DeepClone(new MPEG2TSSettings());
        }

        #endregion

        #region Methods

        /// <inheritdoc />
        public override string GetStreamURL(string unitAddress)
        {
            throw new NotImplementedException();
        }


        /// <summary>
        /// Clones the settings and returns an independent copy.
        /// </summary>
        /// <param name="obj">Object into witch the cloned values are placed.</param>
        /// <returns>A deep copy of the settings.</returns>
        protected MPEG2TSSettings DeepClone(MPEG2TSSettings obj)
        {
            if (obj == null)
            {
                return null;
            }

            // The base overload fills the inherited fields of obj before this class's own fields
            // are copied into it.
            base.DeepClone(obj);

            obj.RoutingScheme = this.RoutingScheme;
            // Strings are immutable, so sharing the references still leaves the clone independent
            // of the source.
            obj.MulticastAddress = MulticastAddress;
            obj.IPv6MulticastAddress = IPv6MulticastAddress;
            obj.UnicastAddress = UnicastAddress;
            obj.IPv6UnicastAddress = IPv6UnicastAddress;
            obj.TimeToLive = TimeToLive;
            obj.EnableSRT = EnableSRT;
            obj.Encryption = Encryption;
            obj.Latency = Latency;
            obj.Passphrase = Passphrase;

            // The same obj that was passed in is returned, so an overload in a derived class can
            // pass its own instance and get it back filled.
            return obj;
        }

        #endregion
    }
}
