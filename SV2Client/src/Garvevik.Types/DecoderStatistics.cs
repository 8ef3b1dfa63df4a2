/*
 * Extends DeviceStatistics with a DecodingStreamStatistics entry per DecodeStreamId. Equals defers
 * to the base comparison and then compares the dictionary entry by entry in enumeration order.
 * DeepClone copies the base fields first, then refills the dictionary with cloned values. Its
 * IEqualityComparer methods accept null arguments.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Garvevik.Types
{
    [ProtoBuf.ProtoContract]
    public class DecoderStatistics : DeviceStatistics, IEqualityComparer<DecoderStatistics>, IEquatable<DecoderStatistics>
    {
        public DecoderStatistics()
        {
            StatisticsByStreamId = new Dictionary<DecodeStreamId, DecodingStreamStatistics>();
        }

        /// <summary>
        /// The setter is private, and this class assigns the dictionary only in the constructor, so
        /// the other members use it without a null check.
        /// </summary>
        [ProtoBuf.ProtoMember(1)]
        public Dictionary<DecodeStreamId, DecodingStreamStatistics> StatisticsByStreamId { get; private set; }

        public static bool operator ==(DecoderStatistics left, DecoderStatistics right)
        {
            if (ReferenceEquals(left, null))
            {
                return ReferenceEquals(right, null);
            }
            return left.Equals(right);
        }

        public static bool operator !=(DecoderStatistics left, DecoderStatistics right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as DecoderStatistics);
        }

        public bool Equals(DecoderStatistics other)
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

            bool isEqual = base.Equals(other);

            if (isEqual)
            {
                // SequenceEqual walks both dictionaries in enumeration order and compares each key
                // and value through their Equals, so the same entries in a different order count
                // as unequal.
                isEqual = StatisticsByStreamId.SequenceEqual(other.StatisticsByStreamId);
            }

            return isEqual;
        }

        public override int GetHashCode()
        {
            int hash = base.GetHashCode();

            hash = hash * 23 + StatisticsByStreamId.GetHashCode();

            return hash;
        }

        /// <summary>
        /// Tolerates null: two nulls are equal, and null against non-null is not; the != here uses
        /// the overloaded operator.
        /// </summary>
        public bool Equals(DecoderStatistics decoderStatistics1, DecoderStatistics decoderStatistics2)
        {
            if (decoderStatistics1 != null)
                return decoderStatistics1.Equals(decoderStatistics2);
            return (decoderStatistics2 == null);
        }

        /// <summary>
        /// A null statistics object hashes to 0 instead of throwing.
        /// </summary>
        public int GetHashCode(DecoderStatistics decoderStatistics)
        {
            if (decoderStatistics != null)
                return decoderStatistics.GetHashCode();
            return 0;
        }

        public override object DeepClone()
        {
            return DeepClone(new DecoderStatistics());
        }

        protected DecoderStatistics DeepClone(DecoderStatistics obj)
        {
            if (obj == null)
            {
                return null;
            }

            base.DeepClone(obj);

            // Clears the target's dictionary before refilling it, because Add throws on a key that
            // is already present and the dictionary itself cannot be swapped from outside.
            obj.StatisticsByStreamId.Clear();
            foreach (var streamStatistics in StatisticsByStreamId)
            {
                obj.StatisticsByStreamId.Add(
                    streamStatistics.Key,
                    (streamStatistics.Value != null) ?
                        streamStatistics.Value.DeepClone() as DecodingStreamStatistics : null);
            }

            return obj;
        }
    }
}
