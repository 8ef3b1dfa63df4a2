/*
 * Holds a recorder module's configuration and run state: module id, record state, current entry,
 * file location and an optional cut range. It has value equality and a hash. Both use only
 * ModuleID, State, CutFromTime and CutToTime, so CurrentEntry and FileLocation affect neither.
 */
namespace SV2.Types
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    [KnownType("GetKnowTypes")]
    [Runtime(@"Local")]
    public class Recorder : ConfigurableObject, IEquatable<Recorder>
    {
        /// <summary>
        /// An instance built with new starts in the Stopped state.
        /// </summary>
        public Recorder()
        {
            this.State = RecordState.Stopped;
        }

        [DataMember]
        public Guid ModuleID { get; set; }

        [DataMember]
        public RecordState State { get; set; }

        [DataMember(IsRequired = false)]
        public RecordingEntry CurrentEntry { get; set; }

        [DataMember(IsRequired = false)]
        public Location FileLocation { get; set; }

        [DataMember(IsRequired = false)]
        public DateTimeOffset? CutFromTime { get; set; }

        [DataMember(IsRequired = false)]
        public DateTimeOffset? CutToTime { get; set; }

        /// <summary>
        /// Two nulls are equal, and exactly one null is unequal. Only non-null pairs reach Equals.
        /// </summary>
        public static bool operator ==(Recorder left, Recorder right)
        {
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

        public static bool operator !=(Recorder left, Recorder right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as Recorder);
        }

        public bool Equals(Recorder other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The runtime types must match exactly, so a subclass instance never equals a plain
            // Recorder.
            if (this.GetType() != other.GetType())
            {
                return false;
            }

#pragma warning disable S1067 // Expressions should not be too complex
            // Nullable DateTimeOffset comparison treats two nulls as equal and a null against a
            // value as unequal. Two values are equal when they denote the same instant.
            return this.ModuleID.Equals(other.ModuleID)
                && this.State == other.State
                && this.CutFromTime == other.CutFromTime
                && this.CutToTime == other.CutToTime;
#pragma warning restore S1067 // Expressions should not be too complex
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Each step combines hash * 397 with the next member's hash using XOR, with
                // overflow wrapping. Null cut times hash to 0.
                int hashCode = this.ModuleID.GetHashCode();
                hashCode = (hashCode * 397) ^ this.State.GetHashCode();
                hashCode = (hashCode * 397) ^ this.CutFromTime.GetHashCode();
                hashCode = (hashCode * 397) ^ this.CutToTime.GetHashCode();
                return hashCode;
            }
        }
    }
}
