/*
 * Holds settings for an SRT stream: routing scheme, separate IPv4 and IPv6 unicast targets, TTL,
 * AES encryption with a legacy passphrase, latency and connection mode. Equals compares these in
 * stages on top of the base comparison and checks the passphrase only when encryption is on.
 * GetHashCode hashes only the address of the family that IsNetworkInterfaceIPv6 selects, which
 * still agrees with Equals because Equals compares both addresses. ToString masks the passphrase,
 * and GetStreamURL builds an srt address from the unit address and the base port.
 */
using System;
using System.Runtime.Serialization;
using System.Globalization;

namespace SV2.Types
{
    [DataContract, Serializable]
    public class SRTSettings : StreamingProtocolSettingsBase, IEquatable<SRTSettings>, IDeepCloneable
    {
        public SRTSettings()
        {
            // Both address strings start empty rather than null, so ToString shows them as none.
            // Encryption is not set here and keeps its enum default.
            Protocol = StreamingProtocol.SRT;
            RoutingScheme = RoutingScheme.Unicast;
            UnicastAddress = string.Empty;
            IPv6UnicastAddress = string.Empty;
            TimeToLive = 16;
            Latency = 60;
            SrtConnectionMode = SrtConnectionMode.Caller;
        }

        #region Properties
        [DataMember]
        public RoutingScheme RoutingScheme { get; set; }

        [DataMember]
        public string UnicastAddress { get; set; }

        [DataMember(IsRequired = false)]
        public string IPv6UnicastAddress { get; set; }

        [DataMember]
        public int TimeToLive { get; set; }

        [DataMember(IsRequired = false)]
        public AES Encryption { get; set; }

        [DataMember(IsRequired = false)]
        public int Latency { get; set; }

        /// <summary>
        /// Equals and GetHashCode read this only when Encryption is not AES.none, and ToString
        /// never prints its value.
        /// </summary>
        [DataMember(IsRequired = false), Obsolete("Use the SettingsExtraData.StreamCredentials property instead")]
        public string Passphrase { get; set; }

        [DataMember(IsRequired = false)]
        public SrtConnectionMode SrtConnectionMode { get; set; }
        #endregion

        #region Operators
        public static bool operator ==(SRTSettings left, SRTSettings right)
        {
            if (ReferenceEquals(left, right))
            {
                return true;
            }

            if (left is null || right is null)
            {
                return false;
            }

            return left.Equals(right);
        }

        public static bool operator !=(SRTSettings left, SRTSettings right)
        {
            return !(left == right);
        }
        #endregion

        #region Overridden object's members
        public override bool Equals(object obj)
        {
            return Equals(obj as SRTSettings);
        }

        public bool Equals(SRTSettings other)
        {
            // More performant than just GetType()
            if (other is null)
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

            // Check and escape early if any difference to improve performance
            var isEqual = base.Equals(other) &&
                               RoutingScheme == other.RoutingScheme &&
                               TimeToLive == other.TimeToLive;

            // Both address families are compared, whichever family is active, so changing the
            // unused address still makes the settings unequal.
            if (isEqual == true)
            {
                // Compare both uncast and IPv6
                isEqual =   UnicastAddress == other.UnicastAddress && 
                            IPv6UnicastAddress == other.IPv6UnicastAddress;
            }

            if (isEqual == true)
            {
                isEqual =   Encryption == other.Encryption &&
                            Latency == other.Latency;

                // The passphrase counts only when encryption is on. With AES.none, two settings
                // that differ only in passphrase compare equal, and GetHashCode follows the same
                // rule.
                if(isEqual == true && Encryption != AES.none)
                {
                    // Convoluted but this is the old way of setting the passphrase. These were implemented also using the
                    // SettingsExtraData.StreamCredentials, so checking the latter is probably just as good, only slower.
                    isEqual = Passphrase == other.Passphrase;
                }

                if(isEqual == true )
                {
                    isEqual = SrtConnectionMode == other.SrtConnectionMode;
                }
            }

            return isEqual;
        }

        public override int GetHashCode()
        {
            var hashCode = base.GetHashCode();
            hashCode = ((hashCode << 2) | (hashCode >> 30)) + RoutingScheme.GetHashCode();
            hashCode = ((hashCode << 2) | (hashCode >> 30)) + TimeToLive.GetHashCode();

            // Hashing only the active family's address still keeps equal objects hashing equal,
            // because Equals requires both addresses to match. Objects that differ only in the
            // inactive address may share a hash, which hashing allows.
            if (IsNetworkInterfaceIPv6)
            {
                hashCode = ((hashCode << 2) | (hashCode >> 30)) + (IPv6UnicastAddress?.GetHashCode() ?? 0);
            }
            else
            {
                hashCode = ((hashCode << 2) | (hashCode >> 30)) + (UnicastAddress?.GetHashCode() ?? 0);
            }

            hashCode = ((hashCode << 2) | (hashCode >> 30)) + Encryption.GetHashCode();
            hashCode = ((hashCode << 2) | (hashCode >> 30)) + Latency.GetHashCode();
            hashCode = ((hashCode << 2) | (hashCode >> 30)) + SrtConnectionMode.GetHashCode();
            if(Encryption != AES.none)
            {
                hashCode = ((hashCode << 2) | (hashCode >> 30)) + (Passphrase?.GetHashCode() ?? 0);
            }
            else
            {
                // With encryption off, this step still shifts the hash but adds nothing, so the
                // passphrase stays out of the hash just as it stays out of Equals.
                hashCode = (hashCode << 2) | (hashCode >> 30);
            }

            return hashCode;
       }

       public override string ToString()
        {
            var result =
                base.ToString() +
                string.Format(CultureInfo.InvariantCulture, " Routing scheme: {0}", RoutingScheme);

            // Only the address of the active family is shown, and a blank address prints as none.
            if(IsNetworkInterfaceIPv6)
            {
                result += ", Unicast address = " + (string.IsNullOrWhiteSpace(IPv6UnicastAddress) ? "none" : IPv6UnicastAddress);
            }
            else
            {
                result += ", Unicast address = " + (string.IsNullOrWhiteSpace(UnicastAddress) ? "none" : UnicastAddress);
            }

            result += ", TTL = " + TimeToLive.ToString();
            result += ", AES = " + Encryption.ToString();
            result += ", Latency = " + Latency.ToString();

            // A set passphrase shows as eight asterisks and an empty or null one as nothing, so
            // its value never appears in the string.
            if(Encryption != AES.none)
            {
                // Convoluted but this is the old way of setting the passphrase. These were implemented also using the
                // SettingsExtraData.StreamCredentials, so checking the latter is probably just as good, only slower.
                result += ", Passphrase = " + (string.IsNullOrEmpty(Passphrase) ? string.Empty : "********");
            }

            result += ", ConnectionMode = " + SrtConnectionMode.ToString();

            return result;
        }
        #endregion

        public override object DeepClone()
        {
            return DeepClone(new SRTSettings());
        }

        /// <summary>
        /// A null, empty or whitespace address gives an empty string instead of a URL. An address
        /// that contains a colon is taken as IPv6 and bracketed so the appended :port is
        /// unambiguous. The port is BasePort from the base settings.
        /// </summary>
        public override string GetStreamURL(string unitAddress)
        {
            if (string.IsNullOrWhiteSpace(unitAddress) == false)
            {
                if (unitAddress.Contains(":"))
                {
                    return "srt://[" + unitAddress + "]:" + BasePort.ToString();
                }
                else
                {
                    return "srt://" + unitAddress + ":" + BasePort.ToString();
                }
            }

            return string.Empty;
        }

        protected SRTSettings DeepClone(SRTSettings obj)
        {
            if (obj == null)
            {
                return null;
            }

            // Base fields are copied first. Every SRT member here is an enum, int or string, so
            // direct assignment is enough, and the obsolete Passphrase is copied too.
            base.DeepClone(obj);

            obj.RoutingScheme = RoutingScheme;
            obj.UnicastAddress = UnicastAddress;
            obj.IPv6UnicastAddress = IPv6UnicastAddress;
            obj.TimeToLive = TimeToLive;
            obj.Encryption = Encryption;
            obj.Latency = Latency;
            obj.Passphrase = Passphrase;
            obj.SrtConnectionMode = SrtConnectionMode;

            return obj;
        }

    }
}
