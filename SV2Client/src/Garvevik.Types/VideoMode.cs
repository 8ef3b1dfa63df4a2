/*
 * Has no data members, so any two non-null instances of the very same runtime type are equal, all
 * hash to 17, and cloning yields a new empty object.
 */
using System;
using ProtoBuf;

namespace Garvevik.Types
{
    /// <summary>
    /// The video mode of a signal (none of its members is read by this client).
    /// </summary>
    [ProtoContract]
    public class VideoMode : IEquatable<VideoMode>, IDeepCloneable
    {
        public static bool operator ==(VideoMode left, VideoMode right)
        {
            // Handles a null left side here because calling Equals on it would throw; null equals
            // only null.
            if (ReferenceEquals(left, null))
                return ReferenceEquals(right, null);

            return left.Equals(right);
        }

        public static bool operator !=(VideoMode left, VideoMode right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as VideoMode);
        }

        public bool Equals(VideoMode other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            // An exact type match: an instance of a derived class is not equal to a plain
            // VideoMode.
            return GetType() == other.GetType();
        }

        public override int GetHashCode()
        {
            return 17;
        }

        public override string ToString()
        {
            return "VideoMode";
        }

        public virtual object DeepClone()
        {
            return new VideoMode();
        }
    }
}
