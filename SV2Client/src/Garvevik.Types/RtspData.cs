/*
 * Carries no serialized members, so equality reduces to a null check plus an exact runtime type
 * match; the hash is a constant and a clone is just a new empty instance.
 */
using System;
using ProtoBuf;

namespace Garvevik.Types
{
    /// <summary>
    /// The RTSP streaming settings (none of its members is read by this client).
    /// </summary>
    [ProtoContract]
    public class RtspData : IEquatable<RtspData>, IDeepCloneable
    {
        public static bool operator ==(RtspData left, RtspData right)
        {
            // A null left operand is equal only to a null right; a non-null left defers to Equals,
            // which rejects a null right.
            if (ReferenceEquals(left, null))
                return ReferenceEquals(right, null);

            return left.Equals(right);
        }

        public static bool operator !=(RtspData left, RtspData right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as RtspData);
        }

        public bool Equals(RtspData other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            return GetType() == other.GetType();
        }

        public override int GetHashCode()
        {
            // The constant hash agrees with Equals, since all equal instances must share a hash.
            return 17;
        }

        public override string ToString()
        {
            return "RtspData";
        }

        public virtual object DeepClone()
        {
            return new RtspData();
        }
    }
}
