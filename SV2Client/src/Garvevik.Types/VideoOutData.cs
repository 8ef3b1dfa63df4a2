/*
 * A member-less settings type: equality needs only a non-null argument of the identical runtime
 * type, the hash is the constant 17 and DeepClone returns a new instance.
 */
using System;
using ProtoBuf;

namespace Garvevik.Types
{
    /// <summary>
    /// The settings of a video output (none of its members is read by this client).
    /// </summary>
    [ProtoContract]
    public class VideoOutData : IEquatable<VideoOutData>, IDeepCloneable
    {
        public static bool operator ==(VideoOutData left, VideoOutData right)
        {
            // Guards the null left operand before dispatching to Equals, which would otherwise be
            // called on null; two nulls compare equal.
            if (ReferenceEquals(left, null))
                return ReferenceEquals(right, null);

            return left.Equals(right);
        }

        public static bool operator !=(VideoOutData left, VideoOutData right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as VideoOutData);
        }

        public bool Equals(VideoOutData other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            return GetType() == other.GetType();
        }

        public override int GetHashCode()
        {
            return 17;
        }

        public override string ToString()
        {
            return "VideoOutData";
        }

        public virtual object DeepClone()
        {
            // With no state to copy, a new instance is a complete deep copy.
            return new VideoOutData();
        }
    }
}
