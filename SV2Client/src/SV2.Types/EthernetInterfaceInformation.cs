/*
 * Describes one network interface of a device by its identifier, one IPv4 address and a list of
 * IPv6 addresses, with value equality and deep cloning. The == operator settles references and
 * nulls, then defers to Equals. Equals compares the identifier, the IPv4 string and the IPv6 list
 * element by element in order. GetHashCode folds the same three members into a HashCodeBuilder.
 */
namespace SV2.Types
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using ServiceStack;
    using SV2.Types.Utilities;

    [Serializable]
    [DataContract]
    [Api(Description = "Information about a device's Ethernet interface.")]
    public class EthernetInterfaceInformation : IEquatable<EthernetInterfaceInformation>, IDeepCloneable
    {
        [DataMember]
        [ApiMember(Name = nameof(InterfaceId), Description = "Identifier of the network interface.")]
        [ApiAllowableValues(nameof(InterfaceId), typeof(NetworkInterfaceId))]
        public NetworkInterfaceId InterfaceId { get; set; }

        [DataMember]
        [ApiMember(Name = nameof(Ipv4Address), Description = "IPv4 address of the interface.")]
        public string Ipv4Address { get; set; }

        /// <summary>
        /// Starts as an empty list, but a caller may set it to null; Equals and DeepClone both
        /// accept null.
        /// </summary>
        [DataMember(IsRequired = false)]
        [ApiMember(Name = nameof(Ipv6Addresses), Description = "IPv6 addresses of the interface.", AllowMultiple = true)]
        public List<string> Ipv6Addresses { get; set; } = new List<string>();

        public static bool operator ==(EthernetInterfaceInformation left, EthernetInterfaceInformation right)
        {
            if (ReferenceEquals(left, right))
            {
                return true;
            }

            if (ReferenceEquals(left, null) || ReferenceEquals(right, null))
            {
                return false;
            }

            return left.Equals(right);
        }

        public static bool operator !=(EthernetInterfaceInformation left, EthernetInterfaceInformation right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as EthernetInterfaceInformation);
        }

        public bool Equals(EthernetInterfaceInformation other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            if (this.GetType() != other.GetType())
            {
                return false;
            }

            // A null IPv6 list counts as empty, so null on one side and an empty list on the other
            // compare equal. Order matters, so ["fe80::1", "::1"] differs from the reversed list.
            return this.InterfaceId == other.InterfaceId
                && this.Ipv4Address == other.Ipv4Address
                && (this.Ipv6Addresses ?? new List<string>()).SequenceEqual(other.Ipv6Addresses ?? new List<string>());
        }

        public override int GetHashCode()
        {
            var builder = new HashCodeBuilder();
            builder.Add(this.InterfaceId);
            builder.Add(this.Ipv4Address);
            builder.Add(this.Ipv6Addresses);
            return builder;
        }

        public virtual object DeepClone()
        {
            // The IPv6 list is copied into a new list, so editing the clone's list leaves the
            // original untouched. Strings are immutable and need no copy, and a null list stays
            // null.
            return new EthernetInterfaceInformation
            {
                InterfaceId = this.InterfaceId,
                Ipv4Address = this.Ipv4Address,
                Ipv6Addresses = this.Ipv6Addresses == null ? null : new List<string>(this.Ipv6Addresses),
            };
        }
    }
}
