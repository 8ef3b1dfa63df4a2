/*
 * Wraps the decoder's output canvas size as a protobuf-net message. It compares through the Size
 * == operator, uses a 17/23 hash that skips a null size, and makes a deep clone that copies the
 * size.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Garvevik.Types
{
    [ProtoBuf.ProtoContract]
    public class DecoderVideoOutData : IEquatable<DecoderVideoOutData>, IDeepCloneable
    {
        /// <summary>
        /// Chains to the Size constructor with a default Size, so CanvasSize is non-null unless a
        /// caller passes or assigns null.
        /// </summary>
        public DecoderVideoOutData() : this(new Size())
        {
        }

        /// <summary>
        /// Stores the given Size as it is, without copying, so the caller and this object share the
        /// same instance.
        /// </summary>
        public DecoderVideoOutData(Size canvasSize)
        {
            CanvasSize = canvasSize;
        }

        [ProtoBuf.ProtoMember(1)]
        public Size CanvasSize { get; set; }

        public static bool operator ==(DecoderVideoOutData left, DecoderVideoOutData right)
        {
            if (ReferenceEquals(left, null))
            {
                return ReferenceEquals(right, null);
            }

            return left.Equals(right);
        }

        public static bool operator !=(DecoderVideoOutData left, DecoderVideoOutData right)
        {
            return !(left == right);
        }
        public override bool Equals(Object obj)
        {
            return Equals(obj as DecoderVideoOutData);
        }

        public bool Equals(DecoderVideoOutData other)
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

            return CanvasSize == other.CanvasSize;
        }

        /// <summary>
        /// A null CanvasSize leaves the hash at 17.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 17;

            if (CanvasSize != null)
            {
                hash = hash * 23 + CanvasSize.GetHashCode();
            }

            return hash;
        }

        /// <summary>
        /// Builds the copy directly with an object initializer: the parameterless constructor runs
        /// first, then its default Size is replaced by a clone of CanvasSize, or by null when
        /// CanvasSize is null.
        /// </summary>
        public object DeepClone()
        {
            return new DecoderVideoOutData
            {
                CanvasSize = (CanvasSize != null ? CanvasSize.DeepClone() as Size : null)
            };
        }
    }
}
