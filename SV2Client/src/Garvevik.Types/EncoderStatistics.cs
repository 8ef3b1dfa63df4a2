/*
 * Encoder statistics extend the shared device statistics with one nested stream-statistics block,
 * carried as a protobuf-net contract. Value equality, hashing and deep cloning each handle the
 * base part first and then the nested block. The type also acts as its own IEqualityComparer, with
 * null-tolerant static-style methods that ignore the instance they are called on.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Garvevik.Types
{
    [ProtoContract]
    public class EncoderStatistics : DeviceStatistics, IEqualityComparer<EncoderStatistics>, IEquatable<EncoderStatistics>
    {
        [ProtoMember(1)]
        public EncodingStreamStatistics StreamStatistics { get; set; }

        /// <summary>
        /// ReferenceEquals avoids re-entering this operator; two nulls compare equal.
        /// </summary>
        public static bool operator ==(EncoderStatistics left, EncoderStatistics right)
        {
            if (ReferenceEquals(left, null))
                return ReferenceEquals(right, null);

            return left.Equals(right);
        }

        public static bool operator !=(EncoderStatistics left, EncoderStatistics right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as EncoderStatistics);
        }

        public bool Equals(EncoderStatistics other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Exact type match keeps equality symmetric between this class and any subclass.
            if (GetType() != other.GetType())
            {
                return false;
            }

            // The nested block is compared with its own == operator, which is null-aware and
            // compares field by field.
            return base.Equals(other)
                   && StreamStatistics == other.StreamStatistics;
        }

        public override int GetHashCode()
        {
            var hashCode = base.GetHashCode();
            if (StreamStatistics != null)
                hashCode = (hashCode * 23) + StreamStatistics.GetHashCode();

            return hashCode;
        }

        /// <summary>
        /// Comparer form: a null first argument equals only a null second argument, and otherwise
        /// the typed Equals decides.
        /// </summary>
        public bool Equals(EncoderStatistics encoderStatistics1, EncoderStatistics encoderStatistics2)
        {
            return encoderStatistics1 != null ? encoderStatistics1.Equals(encoderStatistics2) : encoderStatistics2 == null;
        }

        /// <summary>
        /// Gives 0 for null, so null keys can be hashed without throwing.
        /// </summary>
        public int GetHashCode(EncoderStatistics encoderStatistics)
        {
            return encoderStatistics?.GetHashCode() ?? 0;
        }

        public override object DeepClone()
        {
            return DeepClone(new EncoderStatistics());
        }

        protected EncoderStatistics DeepClone(EncoderStatistics obj)
        {
            if (ReferenceEquals(obj, null))
            {
                return null;
            }

            // Copies the base statistics into obj before cloning the nested block, so the clone
            // holds no reference to this object's stream statistics.
            base.DeepClone(obj);
            if (StreamStatistics != null)
            {
                obj.StreamStatistics = StreamStatistics.DeepClone() as EncodingStreamStatistics;
            }
            else
            {
                obj.StreamStatistics = null;
            }

            return obj;
        }
    }
}
