/*
 * Carries a recorder module's identifier and three status flags as a DataContract object with
 * value equality. The == and != operators settle reference and null cases before calling
 * Equals(RecorderInformation), which compares all four members. GetHashCode combines the same four
 * members. DeepClone() builds a new instance and fills it through DeepClone(RecorderInformation).
 */
using System;
using System.Runtime.Serialization;

namespace SV2.Types
{
    [Serializable]
    [DataContract]
    public class RecorderInformation
    {
        [DataMember]
        public Guid RecorderModuleID { get; set; }

        [DataMember]
        public bool IsRecording { get; set; }

        [DataMember]
        public bool IsScheduled { get; set; }

        /// <summary>
        /// Optional on deserialization; when the member is absent from the data, the flag stays at
        /// its default of false.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool IsFileClosing { get; set; }

        public static bool operator ==(RecorderInformation left, RecorderInformation right)
        {
            // Check for same reference.
            if (ReferenceEquals(left, right))
            {
                return true;
            }

            // Check for null on either side.
            if (ReferenceEquals(left, null) || ReferenceEquals(right, null))
            {
                return false;
            }

            return left.Equals(right);
        }

        public static bool operator !=(RecorderInformation left, RecorderInformation right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as RecorderInformation);
        }

        public bool Equals(RecorderInformation other)
        {
            // Check for null on RHS.
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            // Check for same reference.
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Check for same type.
            if (GetType() != other.GetType())
            {
                return false;
            }

            // All four comparisons are evaluated, and the result is true only when every member
            // matches.
            bool isEquals = RecorderModuleID == other.RecorderModuleID;
            isEquals &= IsRecording == other.IsRecording;
            isEquals &= IsScheduled == other.IsScheduled;
            isEquals &= IsFileClosing == other.IsFileClosing;

            return isEquals;
        }

        public override int GetHashCode()
        {
            int hash = RecorderModuleID.GetHashCode();

            // Each step shifts the running hash left two bits, ORs in its top bits and adds the
            // next member's hash, so the order of the flags affects the result.
            hash = ((hash << 2) | (hash >> 30)) + IsRecording.GetHashCode();
            hash = ((hash << 2) | (hash >> 30)) + IsScheduled.GetHashCode();
            hash = ((hash << 2) | (hash >> 30)) + IsFileClosing.GetHashCode();

            return hash;
        }

        /// <summary>
        /// Copies every member into the supplied instance and returns that same instance, so obj
        /// must be non-null. All members are value types, so nothing is shared with the source
        /// afterwards.
        /// </summary>
        public RecorderInformation DeepClone(RecorderInformation obj)
        {
            obj.RecorderModuleID = RecorderModuleID;
            obj.IsRecording = IsRecording;
            obj.IsScheduled = IsScheduled;
            obj.IsFileClosing = IsFileClosing;

            return obj;
        }

        public virtual object DeepClone()
        {
            return DeepClone(new RecorderInformation());
        }
    }
}
