/*
 * Has no data members, so equality is a non-null, exact runtime type match, hashing gives one
 * value for every instance, and DeepClone hands back a new empty object; the Api attribute
 * supplies ServiceStack metadata.
 */
namespace SV2.Types
{
    using System;
    using System.Runtime.Serialization;

    using ServiceStack;
    using SV2.Types.Utilities;

    [DataContract]
    [Api(Description = "Transport mux parameters.")]
    public class TransportStreamProperties : IEquatable<TransportStreamProperties>, IDeepCloneable
    {
        /// <summary>
        /// null == null is true and null against an instance is false; the reference checks keep
        /// Equals from being invoked on null.
        /// </summary>
        public static bool operator ==(TransportStreamProperties left, TransportStreamProperties right)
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

        public static bool operator !=(TransportStreamProperties left, TransportStreamProperties right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as TransportStreamProperties);
        }

        public bool Equals(TransportStreamProperties other)
        {
            // A derived-type instance fails the GetType check, so it never equals a plain
            // TransportStreamProperties.
            return !ReferenceEquals(other, null) && this.GetType() == other.GetType();
        }

        public override int GetHashCode()
        {
            return new HashCodeBuilder();
        }

        public virtual object DeepClone()
        {
            return new TransportStreamProperties();
        }
    }
}
