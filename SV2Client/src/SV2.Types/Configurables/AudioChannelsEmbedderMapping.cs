/*
 * A data contract with no members, described for ServiceStack's API metadata; equality is an exact
 * runtime type match between non-null objects, the hash is one shared value and DeepClone returns
 * a fresh instance.
 */
namespace SV2.Types
{
    using System;
    using System.Runtime.Serialization;

    using ServiceStack;
    using SV2.Types.Utilities;

    [DataContract]
    [Api(Description = "Audio channels to embed into the output.")]
    public class AudioChannelsEmbedderMapping : IEquatable<AudioChannelsEmbedderMapping>, IDeepCloneable
    {
        public static bool operator ==(AudioChannelsEmbedderMapping left, AudioChannelsEmbedderMapping right)
        {
            // The same reference or two nulls are equal, one null is unequal, and otherwise Equals
            // decides.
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

        public static bool operator !=(AudioChannelsEmbedderMapping left, AudioChannelsEmbedderMapping right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as AudioChannelsEmbedderMapping);
        }

        public bool Equals(AudioChannelsEmbedderMapping other)
        {
            return !ReferenceEquals(other, null) && this.GetType() == other.GetType();
        }

        public override int GetHashCode()
        {
            // Nothing is added to the builder, so every instance gets the same hash, as equal
            // objects must.
            return new HashCodeBuilder();
        }

        public virtual object DeepClone()
        {
            return new AudioChannelsEmbedderMapping();
        }
    }
}
