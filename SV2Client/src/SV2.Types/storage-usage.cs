/*
 * Records the total size and the two free-space figures of one labelled storage area. The private
 * setters are filled by the constructor, by deserialization or by DeepClone. Equals compares all
 * four values, GetHashCode folds the same four together, and DeepClone copies them onto a new
 * instance.
 */
using SV2.Types;
using System;
using System.Runtime.Serialization;

namespace SV2.Types
{
    [Serializable]
    [DataContract]
    public class StorageUsage
    {
        /// <summary>
        /// Takes the figures as given; nothing checks that either free-space value is within
        /// totalSize.
        /// </summary>
        public StorageUsage(string label, long totalSize, long availableFreeSpace, long totalFreeSpace)
        {
            Label = label;
            TotalSize = totalSize;
            AvailableFreeSpace = availableFreeSpace;
            TotalFreeSpace = totalFreeSpace;
        }

        public StorageUsage()
        {
        }

        [DataMember]
        public string Label { get; private set; }

        [DataMember]
        public long TotalSize { get; private set; }

        [DataMember]
        public long AvailableFreeSpace { get; private set; }

        [DataMember]
        public long TotalFreeSpace { get; private set; }

        #region Equality
        public static bool operator ==(StorageUsage left, StorageUsage right)
        {
            if (ReferenceEquals(left, right))
                return true;

            if (ReferenceEquals(left, null) || ReferenceEquals(right, null))
                return false;

            return left.Equals(right);
        }

        public static bool operator !=(StorageUsage left, StorageUsage right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as StorageUsage);
        }

        public bool Equals(StorageUsage other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            if (GetType() != other.GetType())
                return false;

            // Sizes compare exactly and Label compares by ordinal content, with two null labels
            // counting as equal.
            return Label == other.Label &&
                   TotalSize == other.TotalSize &&
                   AvailableFreeSpace == other.AvailableFreeSpace &&
                   TotalFreeSpace == other.TotalFreeSpace;
        }

        /// <summary>
        /// A long hashes by XOR-ing its low and high 32 bits, so a TotalSize of 4294967296 (2^32)
        /// contributes 1. Each step shifts left by two, ORs in the shift right by 30, and adds.
        /// </summary>
        public override int GetHashCode()
        {
            var hashCode = Label?.GetHashCode() ?? 0;
            hashCode = ((hashCode << 2) | (hashCode >> 30)) + TotalSize.GetHashCode();
            hashCode = ((hashCode << 2) | (hashCode >> 30)) + AvailableFreeSpace.GetHashCode();
            hashCode = ((hashCode << 2) | (hashCode >> 30)) + TotalFreeSpace.GetHashCode();
            return hashCode;
        }

        #endregion
        #region Implementation of ICloneable
        /// <summary>
        /// Overwrites all four values on the supplied target and returns it. The private setters
        /// are reachable here because this method is in the same class.
        /// </summary>
        public StorageUsage DeepClone(StorageUsage obj)
        {
            obj.Label = Label;
            obj.TotalSize = TotalSize;
            obj.AvailableFreeSpace = AvailableFreeSpace;
            obj.TotalFreeSpace = TotalFreeSpace;
            return obj;
        }

        public virtual object DeepClone()
        {
            return DeepClone(new StorageUsage());
        }

        #endregion
    }
}
