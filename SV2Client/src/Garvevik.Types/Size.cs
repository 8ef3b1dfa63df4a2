/*
 * Holds a width and height that protobuf reads and writes under tags 1 and 2, compared and hashed
 * by value; DeepClone fills a fresh instance through the protected overload, which subclasses can
 * reuse with their own object.
 */
using System;
using ProtoBuf;

namespace Garvevik.Types
{
    [ProtoContract]
    public class Size : IEquatable<Size>, IDeepCloneable
    {
        [ProtoMember(1)]
        public int Width { get; set; }
        [ProtoMember(2)]
        public int Height { get; set; }

        public static bool operator ==(Size left, Size right)
        {
            if (ReferenceEquals(left, null))
                return ReferenceEquals(right, null);

            return left.Equals(right);
        }

        public static bool operator !=(Size left, Size right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Size);
        }

        public bool Equals(Size other)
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

            return Width == other.Width && Height == other.Height;
        }

        public override int GetHashCode()
        {
            // Folds both fields with seed 17 and factor 23; an int hashes to its own value, so
            // 1920x1080 gives (17*23+1920)*23+1080 = 54233.
            return ((17 * 23) + Width.GetHashCode()) * 23 + Height.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("{0}x{1}", Width, Height);
        }

        public virtual object DeepClone()
        {
            return DeepClone(new Size());
        }

        /// <summary>
        /// Copies the fields into a caller-supplied object and returns it, or returns null when
        /// given null.
        /// </summary>
        protected Size DeepClone(Size obj)
        {
            if (ReferenceEquals(obj, null))
            {
                return null;
            }

            obj.Width = Width;
            obj.Height = Height;

            return obj;
        }
    }
}
