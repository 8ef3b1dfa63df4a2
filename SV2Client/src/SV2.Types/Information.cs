/*
 * Holds a snapshot of a device's hardware and firmware identity, plus information per input,
 * output, encoder, stream, recorder and storage. It provides value equality, a hash and a deep
 * copy. Equals compares the scalar and single-object members in one expression, then each
 * collection in a fixed order, each only while everything before it matched. GetHashCode folds the
 * same members into a running value with a two-bit shift step and walks the collections in
 * enumeration order. DeepClone() creates a new instance and passes it to DeepClone(Information),
 * which writes every member and rebuilds the arrays and dictionaries with cloned elements.
 */
namespace SV2.Types
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;

    [Serializable]
    [DataContract]
    public class Information : IPipelineInformation, IEquatable<Information>, IDeepCloneable
    {
        /// <summary>
        /// Defaults to true for an instance built with new. It is part of equality, the hash and
        /// the copy.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool IsRecordingSupported { get; set; } = true;

        /// <summary>
        /// Every collection starts empty rather than null, so a fresh instance can be enumerated
        /// without null checks. Setters may still assign null, and the equality, hash and clone
        /// code each handle a null collection.
        /// </summary>
        public Information()
        {
            this.InputsInformation = new InputInformation[0];
            this.OutputsInformation = new OutputInformation[0];
            this.StreamsInformation = new Dictionary<Guid, StreamInformation>();
            this.EncodersInformation = new Dictionary<Guid, EncoderInformation>();
            this.RecordersInformation = new Dictionary<Guid, RecorderInformation>();
            this.StoragesInformation = new StorageInformation[0];
        }

        [DataMember]
        public string SerialNumber { get; set; }

        [DataMember]
        public string ProductName { get; set; }

        [DataMember]
        public DeviceType DeviceType { get; set; }

        [DataMember]
        public int DeviceIndex { get; set; }

        [DataMember]
        public int VendorID { get; set; }

        [DataMember]
        public int DeviceID { get; set; }

        [DataMember]
        public int SubsystemID { get; set; }

        [DataMember]
        public int AVProcRevision { get; set; }

        [DataMember]
        public string PCBNumber { get; set; }

        [DataMember]
        public string PCBRevision { get; set; }

        [DataMember]
        public CPUConfiguration CPUConfiguration { get; set; }

        [DataMember]
        public int LocalMemorySize { get; set; }

        [DataMember]
        public int SystemMemorySize { get; set; }

        [DataMember]
        public int MaximumApertureSize { get; set; }

        [DataMember]
        public int AVProcCount { get; set; }

        [DataMember]
        public int InputCount { get; set; }

        [DataMember]
        public int OutputCount { get; set; }

        [DataMember]
        public string FirmwareRevision { get; set; }

        [DataMember]
        public string ImageVersion { get; set; }

        [DataMember]
        public string PINSReleaseDate { get; set; }

        [DataMember]
        public EthernetInterfaceInformation EthernetInterface1 { get; set; }

        [DataMember]
        public EthernetInterfaceInformation EthernetInterface2 { get; set; }

        [DataMember]
        public InputInformation[] InputsInformation { get; set; }

        [DataMember(IsRequired = false)]
        public OutputInformation[] OutputsInformation { get; set; }

        [DataMember]
        public Dictionary<Guid, EncoderInformation> EncodersInformation { get; set; }

        [DataMember]
        public Dictionary<Guid, StreamInformation> StreamsInformation { get; set; }

        [DataMember]
        public Dictionary<Guid, RecorderInformation> RecordersInformation { get; set; }

        [DataMember(IsRequired = false)]
        public UnitComponents Components { get; set; }

        [DataMember(IsRequired = false)]
        public StorageInformation[] StoragesInformation { get; set; }

        #region Equality and Deep cloning

        /// <summary>
        /// Two nulls are equal, and exactly one null is unequal. Only non-null pairs reach Equals.
        /// </summary>
        public static bool operator ==(Information left, Information right)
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

        public static bool operator !=(Information left, Information right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as Information);
        }

        public bool Equals(Information other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The runtime types must match exactly, so a derived type never equals a plain
            // Information.
            if (this.GetType() != other.GetType())
            {
                return false;
            }

#pragma warning disable S1067 // Expressions should not be too complex
            // Strings compare by ordinal value. CPUConfiguration, EthernetInterface1,
            // EthernetInterface2 and Components go through their own == operators, so what counts
            // as equal there depends on those types.
            bool isEqual = this.SerialNumber == other.SerialNumber
                && this.ProductName == other.ProductName
                && this.DeviceType == other.DeviceType
                && this.DeviceIndex == other.DeviceIndex
                && this.VendorID == other.VendorID
                && this.DeviceID == other.DeviceID
                && this.SubsystemID == other.SubsystemID
                && this.AVProcRevision == other.AVProcRevision
                && this.PCBNumber == other.PCBNumber
                && this.PCBRevision == other.PCBRevision
                && this.CPUConfiguration == other.CPUConfiguration
                && this.LocalMemorySize == other.LocalMemorySize
                && this.SystemMemorySize == other.SystemMemorySize
                && this.MaximumApertureSize == other.MaximumApertureSize
                && this.AVProcCount == other.AVProcCount
                && this.InputCount == other.InputCount
                && this.OutputCount == other.OutputCount
                && this.FirmwareRevision == other.FirmwareRevision
                && this.ImageVersion == other.ImageVersion
                && this.PINSReleaseDate == other.PINSReleaseDate
                && this.EthernetInterface1 == other.EthernetInterface1
                && this.EthernetInterface2 == other.EthernetInterface2
                && this.Components == other.Components
                && this.IsRecordingSupported == other.IsRecordingSupported;

            // Every collection block follows the same rule. Null on exactly one side means
            // unequal, and null on both sides means this collection matches. Otherwise the
            // contents are compared element by element in order.
            if (isEqual)
            {
                if ((this.InputsInformation == null) != (other.InputsInformation == null))
                {
                    isEqual = false;
                }
                else if (this.InputsInformation != null)
                {
                    // SequenceEqual needs equal lengths and a pairwise Equals at each position, so
                    // the same inputs listed in a different order compare unequal.
                    isEqual = this.InputsInformation.SequenceEqual(other.InputsInformation);
                }
            }

            if (isEqual)
            {
                if ((this.OutputsInformation == null) != (other.OutputsInformation == null))
                {
                    isEqual = false;
                }
                else if (this.OutputsInformation != null)
                {
                    isEqual = this.OutputsInformation.SequenceEqual(other.OutputsInformation);
                }
            }

            if (isEqual)
            {
                if ((this.EncodersInformation == null) != (other.EncodersInformation == null))
                {
                    isEqual = false;
                }
                else if (this.EncodersInformation != null)
                {
                    // For dictionaries, SequenceEqual walks both in enumeration order and compares
                    // KeyValuePair entries. Key and value must match at each position; holding the
                    // same set of entries is not enough.
                    isEqual = this.EncodersInformation.SequenceEqual(other.EncodersInformation);
                }
            }

            if (isEqual)
            {
                if ((this.StreamsInformation == null) != (other.StreamsInformation == null))
                {
                    isEqual = false;
                }
                else if (this.StreamsInformation != null)
                {
                    isEqual = this.StreamsInformation.SequenceEqual(other.StreamsInformation);
                }
            }

            if (isEqual)
            {
                if ((this.RecordersInformation == null) != (other.RecordersInformation == null))
                {
                    isEqual = false;
                }
                else if (this.RecordersInformation != null)
                {
                    isEqual = this.RecordersInformation.SequenceEqual(other.RecordersInformation);
                }
            }

            if (isEqual)
            {
                if ((this.StoragesInformation == null) != (other.StoragesInformation == null))
                {
                    isEqual = false;
                }
                else if (this.StoragesInformation != null)
                {
                    isEqual = this.StoragesInformation.SequenceEqual(other.StoragesInformation);
                }
            }

            return isEqual;
#pragma warning restore S1067 // Expressions should not be too complex
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Each step shifts the running value two bits left, ORs in the value shifted 30
                // bits right, and adds the next member's hash. For example, a running value of 1
                // and a next hash of 3 give (4 | 0) + 3 = 7. Null strings and null objects add 0.
                int hash = this.SerialNumber?.GetHashCode() ?? 0;
                hash = ((hash << 2) | (hash >> 30)) + (this.ProductName?.GetHashCode() ?? 0);
                hash = ((hash << 2) | (hash >> 30)) + this.DeviceType.GetHashCode();
                hash = ((hash << 2) | (hash >> 30)) + this.DeviceIndex.GetHashCode();
                hash = ((hash << 2) | (hash >> 30)) + this.VendorID.GetHashCode();
                hash = ((hash << 2) | (hash >> 30)) + this.DeviceID.GetHashCode();
                hash = ((hash << 2) | (hash >> 30)) + this.SubsystemID.GetHashCode();
                hash = ((hash << 2) | (hash >> 30)) + this.AVProcRevision.GetHashCode();
                hash = ((hash << 2) | (hash >> 30)) + (this.PCBNumber?.GetHashCode() ?? 0);
                hash = ((hash << 2) | (hash >> 30)) + (this.PCBRevision?.GetHashCode() ?? 0);
                hash = ((hash << 2) | (hash >> 30)) + this.CPUConfiguration.GetHashCode();
                hash = ((hash << 2) | (hash >> 30)) + this.LocalMemorySize.GetHashCode();
                hash = ((hash << 2) | (hash >> 30)) + this.SystemMemorySize.GetHashCode();
                hash = ((hash << 2) | (hash >> 30)) + this.MaximumApertureSize.GetHashCode();
                hash = ((hash << 2) | (hash >> 30)) + this.AVProcCount.GetHashCode();
                hash = ((hash << 2) | (hash >> 30)) + this.InputCount.GetHashCode();
                hash = ((hash << 2) | (hash >> 30)) + this.OutputCount.GetHashCode();
                hash = ((hash << 2) | (hash >> 30)) + (this.FirmwareRevision?.GetHashCode() ?? 0);
                hash = ((hash << 2) | (hash >> 30)) + (this.ImageVersion?.GetHashCode() ?? 0);
                hash = ((hash << 2) | (hash >> 30)) + (this.PINSReleaseDate?.GetHashCode() ?? 0);
                hash = ((hash << 2) | (hash >> 30)) + (this.EthernetInterface1?.GetHashCode() ?? 0);
                hash = ((hash << 2) | (hash >> 30)) + (this.EthernetInterface2?.GetHashCode() ?? 0);
                hash = ((hash << 2) | (hash >> 30)) + this.IsRecordingSupported.GetHashCode();
                hash = ((hash << 2) | (hash >> 30)) + this.Components.GetHashCode();

                // Collections are hashed element by element in order, matching the order
                // SequenceEqual compares in. A null collection contributes nothing, and a null
                // element adds 0.
                if (this.InputsInformation != null)
                {
                    foreach (InputInformation input in this.InputsInformation)
                    {
                        hash = ((hash << 2) | (hash >> 30)) + (input != null ? input.GetHashCode() : 0);
                    }
                }

                if (this.OutputsInformation != null)
                {
                    foreach (OutputInformation output in this.OutputsInformation)
                    {
                        hash = ((hash << 2) | (hash >> 30)) + (output != null ? output.GetHashCode() : 0);
                    }
                }

                if (this.EncodersInformation != null)
                {
                    // Only the dictionary values are hashed; the Guid keys do not contribute.
                    foreach (KeyValuePair<Guid, EncoderInformation> encoder in this.EncodersInformation)
                    {
                        hash = ((hash << 2) | (hash >> 30)) + (encoder.Value?.GetHashCode() ?? 0);
                    }
                }

                if (this.StreamsInformation != null)
                {
                    foreach (KeyValuePair<Guid, StreamInformation> stream in this.StreamsInformation)
                    {
                        hash = ((hash << 2) | (hash >> 30)) + (stream.Value?.GetHashCode() ?? 0);
                    }
                }

                if (this.RecordersInformation != null)
                {
                    foreach (KeyValuePair<Guid, RecorderInformation> recorder in this.RecordersInformation)
                    {
                        hash = ((hash << 2) | (hash >> 30)) + (recorder.Value?.GetHashCode() ?? 0);
                    }
                }

                if (this.StoragesInformation != null)
                {
                    foreach (StorageInformation storage in this.StoragesInformation)
                    {
                        hash = ((hash << 2) | (hash >> 30)) + (storage != null ? storage.GetHashCode() : 0);
                    }
                }

                return hash;
            }
        }

        /// <summary>
        /// Writes into the instance it is given and returns that instance. Every member is
        /// overwritten, so nothing previously held by obj survives. Strings, scalar values and
        /// Components are assigned directly. The Ethernet interfaces and every collection element
        /// go through their own DeepClone.
        /// </summary>
        public Information DeepClone(Information obj)
        {
            obj.SerialNumber = this.SerialNumber;
            obj.ProductName = this.ProductName;
            obj.DeviceType = this.DeviceType;
            obj.DeviceIndex = this.DeviceIndex;
            obj.VendorID = this.VendorID;
            obj.DeviceID = this.DeviceID;
            obj.SubsystemID = this.SubsystemID;
            obj.AVProcRevision = this.AVProcRevision;
            obj.PCBNumber = this.PCBNumber;
            obj.PCBRevision = this.PCBRevision;
            obj.CPUConfiguration = this.CPUConfiguration;
            obj.LocalMemorySize = this.LocalMemorySize;
            obj.SystemMemorySize = this.SystemMemorySize;
            obj.MaximumApertureSize = this.MaximumApertureSize;
            obj.AVProcCount = this.AVProcCount;
            obj.InputCount = this.InputCount;
            obj.OutputCount = this.OutputCount;
            obj.FirmwareRevision = this.FirmwareRevision;
            obj.ImageVersion = this.ImageVersion;
            obj.PINSReleaseDate = this.PINSReleaseDate;
            obj.Components = this.Components;
            obj.IsRecordingSupported = this.IsRecordingSupported;

            obj.EthernetInterface1 = this.EthernetInterface1?.DeepClone() as EthernetInterfaceInformation;
            obj.EthernetInterface2 = this.EthernetInterface2?.DeepClone() as EthernetInterfaceInformation;

            if (this.InputsInformation != null)
            {
                // A new array of the same length is filled position by position. Element order is
                // kept, so the copy stays equal under the order-sensitive SequenceEqual.
                obj.InputsInformation = new InputInformation[this.InputsInformation.Length];
                for (int i = 0; i < this.InputsInformation.Length; ++i)
                {
                    obj.InputsInformation[i] = this.InputsInformation[i].DeepClone() as InputInformation;
                }
            }
            else
            {
                // A null collection stays null in the copy instead of becoming empty, which keeps
                // the copy equal under the null checks in Equals.
                obj.InputsInformation = null;
            }

            if (this.OutputsInformation != null)
            {
                obj.OutputsInformation = new OutputInformation[this.OutputsInformation.Length];
                for (int i = 0; i < this.OutputsInformation.Length; ++i)
                {
                    obj.OutputsInformation[i] = this.OutputsInformation[i].DeepClone() as OutputInformation;
                }
            }
            else
            {
                obj.OutputsInformation = null;
            }

            if (this.EncodersInformation != null)
            {
                // The copy's keys come from each value's EncoderModuleID, not from the source
                // dictionary's keys. If two values share a module id, the indexer keeps only the
                // later one.
                obj.EncodersInformation = new Dictionary<Guid, EncoderInformation>();
                foreach (EncoderInformation encoderEntry in this.EncodersInformation.Values)
                {
                    obj.EncodersInformation[encoderEntry.EncoderModuleID] = encoderEntry.DeepClone() as EncoderInformation;
                }
            }
            else
            {
                obj.EncodersInformation = null;
            }

            if (this.StreamsInformation != null)
            {
                obj.StreamsInformation = new Dictionary<Guid, StreamInformation>();
                foreach (StreamInformation streamEntry in this.StreamsInformation.Values)
                {
                    // Same rebuild as for encoders: the copy's keys come from each value's
                    // StreamerModuleID.
                    obj.StreamsInformation[streamEntry.StreamerModuleID] = streamEntry.DeepClone() as StreamInformation;
                }
            }
            else
            {
                obj.StreamsInformation = null;
            }

            if (this.RecordersInformation != null)
            {
                obj.RecordersInformation = new Dictionary<Guid, RecorderInformation>();
                foreach (RecorderInformation recordInformation in this.RecordersInformation.Values)
                {
                    // Same rebuild again: the copy's keys come from each value's RecorderModuleID.
                    obj.RecordersInformation[recordInformation.RecorderModuleID] = recordInformation.DeepClone() as RecorderInformation;
                }
            }
            else
            {
                obj.RecordersInformation = null;
            }

            if (this.StoragesInformation != null)
            {
                obj.StoragesInformation = new StorageInformation[this.StoragesInformation.Length];
                for (int i = 0; i < this.StoragesInformation.Length; ++i)
                {
                    obj.StoragesInformation[i] = this.StoragesInformation[i].DeepClone() as StorageInformation;
                }
            }
            else
            {
                obj.StoragesInformation = null;
            }

            return obj;
        }

        /// <summary>
        /// Virtual, so a derived type can replace it. This version always creates a plain
        /// Information, whatever the runtime type of this, and fills it through the typed overload.
        /// </summary>
        public virtual object DeepClone()
        {
            return this.DeepClone(new Information());
        }

        #endregion
    }
}
