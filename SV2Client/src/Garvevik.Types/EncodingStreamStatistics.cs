/*
 * Holds a snapshot of an encoding stream's live counters, namely its state, elapsed time, and bit
 * and frame counts both per last second and in total, as a protobuf-net contract. All six fields
 * are plain values, so equality and hashing compare every one of them, and cloning is a
 * field-by-field copy. The type also acts as its own IEqualityComparer by forwarding to the
 * instance methods.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Garvevik.Types
{
    [ProtoContract]
    public class EncodingStreamStatistics : IEqualityComparer<EncodingStreamStatistics>, IEquatable<EncodingStreamStatistics>, IDeepCloneable
    {
        [ProtoMember(1)]
        public EncoderState CurrentState { get; set; }
        /// <summary>
        /// The time unit is not fixed by this type; it is stored and compared as a raw long.
        /// </summary>
        [ProtoMember(2)]
        public long ElapsedTime { get; set; }
        [ProtoMember(3)]
        public long BitCountInLastSecond { get; set; }
        [ProtoMember(4)]
        public long FrameCountInLastSecond { get; set; }
        [ProtoMember(5)]
        public long TotalBitCount { get; set; }
        [ProtoMember(6)]
        public long TotalFrameCount { get; set; }

        /// <summary>
        /// Null-safe through ReferenceEquals, so null == null is true without recursion.
        /// </summary>
        public static bool operator ==(EncodingStreamStatistics left, EncodingStreamStatistics right)
        {
            if (ReferenceEquals(left, null))
                return ReferenceEquals(right, null);

            return left.Equals(right);
        }

        public static bool operator !=(EncodingStreamStatistics left, EncodingStreamStatistics right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as EncodingStreamStatistics);
        }

        public bool Equals(EncodingStreamStatistics other)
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

            // All six counters must match, so two snapshots taken a second apart usually differ
            // even when the stream state is the same.
            return CurrentState == other.CurrentState &&
                   ElapsedTime == other.ElapsedTime &&
                   TotalBitCount == other.TotalBitCount &&
                   TotalFrameCount == other.TotalFrameCount &&
                   BitCountInLastSecond == other.BitCountInLastSecond &&
                   FrameCountInLastSecond == other.FrameCountInLastSecond;
        }

        public override int GetHashCode()
        {
            // Same 17/23 fold as the sibling types. It starts at 391 and, for each field in the
            // order state, elapsed, total bits, total frames, last-second bits, last-second
            // frames, multiplies by 23 and adds that field's hash.
            return ((((((((((unchecked(17 * 23) + CurrentState.GetHashCode()) * 23) + ElapsedTime.GetHashCode()) * 23) +
                     TotalBitCount.GetHashCode()) * 23) + TotalFrameCount.GetHashCode()) * 23) + BitCountInLastSecond.GetHashCode())
                   * 23) + FrameCountInLastSecond.GetHashCode();
        }

        /// <summary>
        /// Calls Equals on the first argument, so that argument must be non-null; a null second
        /// argument just gives false.
        /// </summary>
        public bool Equals(EncodingStreamStatistics encodingStreamStatistics1, EncodingStreamStatistics encodingStreamStatistics2)
        {
            return encodingStreamStatistics1.Equals(encodingStreamStatistics2);
        }

        public int GetHashCode(EncodingStreamStatistics encodingStreamStatistics)
        {
            // The argument must be non-null, because GetHashCode is called on it directly.
            return encodingStreamStatistics.GetHashCode();
        }

        public object DeepClone()
        {
            return DeepClone(new EncodingStreamStatistics());
        }

        /// <summary>
        /// A null target gives null; otherwise all six values are copied and obj is returned.
        /// </summary>
        protected EncodingStreamStatistics DeepClone(EncodingStreamStatistics obj)
        {
            if (ReferenceEquals(obj, null))
            {
                return null;
            }

            obj.CurrentState = CurrentState;
            obj.ElapsedTime = ElapsedTime;
            obj.TotalBitCount = TotalBitCount;
            obj.TotalFrameCount = TotalFrameCount;
            obj.BitCountInLastSecond = BitCountInLastSecond;
            obj.FrameCountInLastSecond = FrameCountInLastSecond;

            return obj;
        }
    }
}
