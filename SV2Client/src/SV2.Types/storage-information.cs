/*
 * Describes one storage device or partition as a data contract whose properties have private
 * setters. Outside code therefore sets them only through the full constructor or through
 * deserialization. Equals compares all nine properties and GetHashCode folds the same nine
 * together, so equal instances hash alike. DeepClone() makes an empty instance and passes it to
 * DeepClone(obj), which can write the private setters because it is in the same class.
 */
using SV2.Types;
using System;
using System.Runtime.Serialization;

namespace SV2.Types
{
    [Serializable]
    [DataContract]
    public class StorageInformation : IDeepCloneable
    {
        /// <summary>
        /// Stores each argument as given without checking it, so null strings are accepted and
        /// later compare equal only to null.
        /// </summary>
        public StorageInformation(
            string id,
            string partitionLabel,
            string fileSystemType,
            string fileSystemVersion,
            string vendor,
            string model,
            StorageType type,
            bool isMounted,
            bool credentialsSet)
        {
            Id = id;
            PartitionLabel = partitionLabel;
            FileSystemType = fileSystemType;
            FileSystemVersion = fileSystemVersion;
            Vendor = vendor;
            Model = model;
            Type = type;
            IsMounted = isMounted;
            CredentialsSet = credentialsSet;
        }

        /// <summary>
        /// Leaves every string null, Type at its default and both flags false. DeepClone() starts
        /// from this state.
        /// </summary>
        public StorageInformation()
        {
        }

        /// <summary>
        /// The private setter keeps this value fixed after construction or cloning, apart from
        /// deserialization.
        /// </summary>
        [DataMember]
        public string Id { get; private set; }

        [DataMember]
        public string PartitionLabel { get; private set; }

        [DataMember]
        public string FileSystemType { get; private set; }

        [DataMember]
        public string FileSystemVersion { get; private set; }

        [DataMember]
        public string Vendor { get; private set; }

        [DataMember]
        public string Model { get; private set; }

        [DataMember]
        public StorageType Type { get; private set; }

        [DataMember]
        public bool IsMounted { get; private set; }

        [DataMember]
        public bool CredentialsSet { get; private set; }

        #region Equality
        public static bool operator ==(StorageInformation left, StorageInformation right)
        {
            if (ReferenceEquals(left, right))
                return true;

            if (ReferenceEquals(left, null) || ReferenceEquals(right, null))
                return false;

            return left.Equals(right);
        }

        public static bool operator !=(StorageInformation left, StorageInformation right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as StorageInformation);
        }

        /// <summary>
        /// All nine properties must match. Strings compare by ordinal content, and two null strings
        /// count as equal.
        /// </summary>
        public bool Equals(StorageInformation other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // A derived-type instance never equals a base instance, even when every property
            // matches.
            if (GetType() != other.GetType())
                return false;

            return Id == other.Id &&
                   PartitionLabel == other.PartitionLabel &&
                   FileSystemType == other.FileSystemType &&
                   FileSystemVersion == other.FileSystemVersion &&
                   Vendor == other.Vendor &&
                   Model == other.Model &&
                   Type == other.Type &&
                   IsMounted == other.IsMounted &&
                   CredentialsSet == other.CredentialsSet;
        }
        /// <summary>
        /// Each step shifts the running value left by two, ORs in its shift right by 30, and adds
        /// the next property's hash; a null Id starts the value at 0.
        /// </summary>
        public override int GetHashCode()
        {
            var hashCode = Id?.GetHashCode() ?? 0;
            hashCode = ((hashCode << 2) | (hashCode >> 30)) + PartitionLabel?.GetHashCode() ?? 0;
            hashCode = ((hashCode << 2) | (hashCode >> 30)) + FileSystemType?.GetHashCode() ?? 0;
            hashCode = ((hashCode << 2) | (hashCode >> 30)) + FileSystemVersion?.GetHashCode() ?? 0;
            hashCode = ((hashCode << 2) | (hashCode >> 30)) + Vendor?.GetHashCode() ?? 0;
            hashCode = ((hashCode << 2) | (hashCode >> 30)) + Model?.GetHashCode() ?? 0;
            hashCode = ((hashCode << 2) | (hashCode >> 30)) + Type.GetHashCode();
            hashCode = ((hashCode << 2) | (hashCode >> 30)) + IsMounted.GetHashCode();
            hashCode = ((hashCode << 2) | (hashCode >> 30)) + CredentialsSet.GetHashCode();
            return hashCode;
        }
        #endregion

        #region Implementation of ICloneable
        /// <summary>
        /// Overwrites all nine properties on the supplied target and returns it.
        /// </summary>
        public StorageInformation DeepClone(StorageInformation obj)
        {
            obj.Id = Id;
            obj.PartitionLabel = PartitionLabel;
            obj.FileSystemType = FileSystemType;
            obj.FileSystemVersion = FileSystemVersion;
            obj.Vendor = Vendor;
            obj.Model = Model;
            obj.Type = Type;
            obj.IsMounted = IsMounted;
            obj.CredentialsSet = CredentialsSet;
            return obj;
        }

        public virtual object DeepClone()
        {
            return DeepClone(new StorageInformation());
        }

        #endregion
    }
}
