/*
 * Holds a multicast destination as an address string and a time-to-live value, as a protobuf-net
 * contract. Equality, hashing, text output and deep cloning cover both fields. IsValid reports
 * whether both fields are filled in. The address is kept as text and never parsed here.
 */
using System;
using System.Text;
using ProtoBuf;

namespace Garvevik.Types
{
    [ProtoContract]
    public class MulticastData : IEquatable<MulticastData>, IDeepCloneable
    {
        /// <summary>
        /// The address starts empty rather than null; the time-to-live starts at 0, so a default
        /// instance fails IsValid.
        /// </summary>
        public MulticastData()
        {
            MulticastIPAddress = string.Empty;
        }

        [ProtoMember(1)]
        public string MulticastIPAddress { get; set; }
        [ProtoMember(2)]
        public int MulticastTimeToLive { get; set; }

        /// <summary>
        /// Null-safe operator; null only equals null.
        /// </summary>
        public static bool operator ==(MulticastData left, MulticastData right)
        {
            if (ReferenceEquals(left, null))
                return ReferenceEquals(right, null);

            return left.Equals(right);
        }

        public static bool operator !=(MulticastData left, MulticastData right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as MulticastData);
        }

        /// <summary>
        /// Checks if the multicast data object equals the current one
        /// </summary>
        public bool Equals(MulticastData other)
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

            // Addresses are compared with string ==, which is ordinal, so an empty address and a
            // null address are not equal.
            return MulticastIPAddress == other.MulticastIPAddress
                   && MulticastTimeToLive == other.MulticastTimeToLive;
        }

        /// <summary>
        /// Generates a hashcode for the current object
        /// </summary>
        public override int GetHashCode()
        {
            // A null address is skipped, so only the time-to-live is folded in for it: 17 * 23 +
            // TTL. A TTL of 5 with a null address gives 396.
            var hashCode = 17;
            if (MulticastIPAddress != null)
                hashCode = (hashCode * 23) + MulticastIPAddress.GetHashCode();
            hashCode = (hashCode * 23) + MulticastTimeToLive.GetHashCode();

            return hashCode;
        }

        /// <summary>
        /// Returns a simple string representation of the current object
        /// </summary>
        public override string ToString()
        {
            var builder = new StringBuilder();

            // A null address prints as the word "null"; an empty one prints nothing after the
            // label.
            builder.Append("MulticastIPAddress: ").AppendLine(MulticastIPAddress != null ? MulticastIPAddress : "null");
            builder.Append("MulticastTimeToLive: ").AppendLine(MulticastTimeToLive.ToString());

            return builder.ToString();
        }

        /// <summary>
        /// Returns true if multicast is considered valid, false otherwise
        /// </summary>
        public bool IsValid()
        {
            // Both conditions must hold: any nonzero time-to-live passes, and the address must
            // contain a non-whitespace character. With TTL 5 and address "   " the result is
            // false.
            return MulticastTimeToLive != 0 && !string.IsNullOrWhiteSpace(MulticastIPAddress);
        }

        public virtual object DeepClone()
        {
            return DeepClone(new MulticastData());
        }

        /// <summary>
        /// Strings are immutable, so copying the address reference gives an independent copy. A
        /// null target gives null.
        /// </summary>
        protected MulticastData DeepClone(MulticastData obj)
        {
            if (ReferenceEquals(obj, null))
            {
                return null;
            }

            obj.MulticastIPAddress = MulticastIPAddress;
            obj.MulticastTimeToLive = MulticastTimeToLive;

            return obj;
        }
    }
}
