/*
 * An SDI stream IP configuration contract with no data members: equality requires only a non-null
 * argument of the identical runtime type, the hash is the same for all instances and DeepClone
 * makes a new object.
 */
namespace SV2.Types
{
    using System;
    using System.Runtime.Serialization;

    using ServiceStack;
    using SV2.Types.Utilities;

    [DataContract]
    [Api(Description = "SDI stream IP configuration.")]
    public class SdiStreamIpConfiguration : IEquatable<SdiStreamIpConfiguration>, IDeepCloneable
    {
        public static bool operator ==(SdiStreamIpConfiguration left, SdiStreamIpConfiguration right)
        {
            // Reference checks run first: the same reference or two nulls give true, a lone null
            // gives false, without calling Equals on null.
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

        public static bool operator !=(SdiStreamIpConfiguration left, SdiStreamIpConfiguration right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as SdiStreamIpConfiguration);
        }

        public bool Equals(SdiStreamIpConfiguration other)
        {
            return !ReferenceEquals(other, null) && this.GetType() == other.GetType();
        }

        public override int GetHashCode()
        {
            // An empty builder converts to one constant for all instances, matching the type-only
            // equality.
            return new HashCodeBuilder();
        }

        public virtual object DeepClone()
        {
            return new SdiStreamIpConfiguration();
        }
    }
}
