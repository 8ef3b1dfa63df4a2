/*
 * Describes a group-of-pictures layout with an I-frame interval and a P-frame interval, as a
 * protobuf-net contract. Both fields are ints, so equality, hashing, text output and cloning are
 * straight field operations. EncodingData nests this type and relies on its == operator to compare
 * by value.
 */
using System;
using System.Text;
using ProtoBuf;

namespace Garvevik.Types
{
    [ProtoContract]
    public class GroupOfPictures : IEquatable<GroupOfPictures>, IDeepCloneable
    {
        public GroupOfPictures()
        {
        }

        /// <summary>
        /// Stores both intervals as given, with no range or ordering check between them.
        /// </summary>
        public GroupOfPictures(int iframeInterval, int pframeInterval)
        {
            IFrameInterval = iframeInterval;
            PFrameInterval = pframeInterval;
        }

        [ProtoMember(1)]
        public int IFrameInterval { get; set; }
        [ProtoMember(2)]
        public int PFrameInterval { get; set; }

        /// <summary>
        /// Null-safe operator; null only equals null.
        /// </summary>
        public static bool operator ==(GroupOfPictures left, GroupOfPictures right)
        {
            if (ReferenceEquals(left, null))
                return ReferenceEquals(right, null);

            return left.Equals(right);
        }

        public static bool operator !=(GroupOfPictures left, GroupOfPictures right)
        {
            return !(left == right);
        }
        public override bool Equals(object obj)
        {
            return Equals(obj as GroupOfPictures);
        }

        /// <summary>
        /// Checks if the grop of pictures object equals the current one
        /// </summary>
        public bool Equals(GroupOfPictures other)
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

            // Equal only when both intervals match exactly.
            return IFrameInterval == other.IFrameInterval
                   && PFrameInterval == other.PFrameInterval;
        }

        /// <summary>
        /// Generates a hashcode for the current object
        /// </summary>
        public override int GetHashCode()
        {
            // Int32's hash is its own value, so GroupOfPictures(12, 3) hashes to (391 + 12) * 23 +
            // 3 = 9272.
            return ((unchecked(17 * 23) + IFrameInterval.GetHashCode()) * 23) + PFrameInterval.GetHashCode();
        }

        /// <summary>
        /// Return a simple string representation of the current object
        /// </summary>
        public override string ToString()
        {
            // Produces one "Name: value" line per interval.
            var builder = new StringBuilder();
            builder.Append("IFrameInterval: ").AppendLine(IFrameInterval.ToString());
            builder.Append("PFrameInterval: ").AppendLine(PFrameInterval.ToString());

            return builder.ToString();
        }

        public virtual object DeepClone()
        {
            return DeepClone(new GroupOfPictures());
        }

        /// <summary>
        /// Returns null for a null target; otherwise copies both ints into obj.
        /// </summary>
        protected GroupOfPictures DeepClone(GroupOfPictures obj)
        {
            if (ReferenceEquals(obj, null))
            {
                return null;
            }

            obj.IFrameInterval = IFrameInterval;
            obj.PFrameInterval = PFrameInterval;

            return obj;
        }
    }
}
