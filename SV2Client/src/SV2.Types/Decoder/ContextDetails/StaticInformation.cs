/*
 * Holds fixed device facts (identity strings, PCI ids, memory sizes, byte totals and thermometers)
 * and adds value equality, hashing and deep copying. Equals compares every property, GetHashCode
 * feeds the same properties into a HashCodeBuilder, and DeepClone copies values directly and
 * clones each thermometer. A new property must be added to all three methods, or objects that look
 * equal will compare, hash or clone differently.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using ServiceStack;
using SV2.Types.Utilities;

namespace SV2.Types.Decoder.ContextDetails
{
    [Serializable]
    [DataContract]
    [Api(Description = "Device static information (cannot be changed).")]
    public class StaticInformation : IEquatable<StaticInformation>, IDeepCloneable
    {
        /// <summary>
        /// Members marked IsRequired = true must be present when a DataContract serializer reads
        /// this type; the byte totals and thermometers that follow are optional.
        /// </summary>
        [DataMember(IsRequired = true)]
        [ApiMember(Name = "SerialNumber", Description = "Device Serial Number.", IsRequired = true)]
        public string SerialNumber { get; set; }

        [DataMember(IsRequired = true)]
        [ApiMember(Name = "ProductName", Description = "Device Product Name.", IsRequired = true)]
        public string ProductName { get; set; }

        [DataMember(IsRequired = true)]
        [ApiMember(Name = "DeviceType", Description = "Device Type.", IsRequired = true)]
        [ApiAllowableValues("DeviceType", typeof(DeviceType))]
        public DeviceType DeviceType { get; set; }

        [DataMember(IsRequired = true)]
        [ApiMember(Name = "VendorID", Description = "Device PCI Vendor ID.", IsRequired = true)]
        public int VendorID { get; set; }

        [DataMember(IsRequired = true)]
        [ApiMember(Name = "DeviceID", Description = "PCI Device ID.", IsRequired = true)]
        public int DeviceID { get; set; }

        [DataMember(IsRequired = true)]
        [ApiMember(Name = "SubsystemID", Description = "Device PCI Subsystem ID.", IsRequired = true)]
        public int SubsystemID { get; set; }

        [DataMember(IsRequired = true)]
        [ApiMember(Name = "PCBNumber", Description = "Device PCB identification number.", IsRequired = true)]
        public string PCBNumber { get; set; }

        [DataMember(IsRequired = true)]
        [ApiMember(Name = "PCBRevision", Description = "Device PCB revision.", IsRequired = true)]
        public string PCBRevision { get; set; }

        [DataMember(IsRequired = true)]
        [ApiMember(Name = "LocalMemorySize", Description = "Device Local video memory size (in megabytes).", IsRequired = true)]
        public int LocalMemorySize { get; set; }

        [DataMember(IsRequired = true)]
        [ApiMember(Name = "SystemMemorySize", Description = "Device System memory size (in megabytes).", IsRequired = true)]
        public int SystemMemorySize { get; set; }

        [DataMember(IsRequired = true)]
        [ApiMember(Name = "AVProcCount", Description = "AudioVideo processor count on the board.", IsRequired = true)]
        public int AVProcCount { get; set; }

        [DataMember(IsRequired = true)]
        [ApiMember(Name = "Components", Description = "Device Physical components.", IsRequired = true)]
        [ApiAllowableValues("Components", typeof(UnitComponents))]
        public UnitComponents Components { get; set; }

        /// <summary>
        /// The byte totals are ulong, unlike the megabyte sizes above, which are int, so the totals
        /// can hold counts far beyond the int range.
        /// </summary>
        [DataMember(IsRequired = false)]
        [ApiMember(Name = "TotalBytesForCPU", Description = "Total number of bytes for the CPU (RAM).")]
        public ulong TotalBytesForCPU { get; set; }

        [DataMember(IsRequired = false)]
        [ApiMember(Name = "TotalBytesInLocalPhysicalLow", Description = "Total number of bytes for the physical local low heap video memory.")]
        public ulong TotalBytesInLocalPhysicalLow { get; set; }

        [DataMember(IsRequired = false)]
        [ApiMember(Name = "TotalBytesInLocalPhysicalHigh", Description = "Total number of bytes for the physical local high heap video memory.")]
        public ulong TotalBytesInLocalPhysicalHigh { get; set; }

        [DataMember(IsRequired = false)]
        [ApiMember(Name = "TotalBytesOnDisk", Description = "Total number of bytes on the disk drive.")]
        public ulong TotalBytesOnDisk { get; set; }

        [DataMember(IsRequired = false)]
        [ApiMember(Name = "Thermometer", Description = "Collection of device thermometers.", AllowMultiple = true)]
        public Thermometer[] Thermometers { get; set; }

        public static bool operator ==(StaticInformation left, StaticInformation right)
        {
            // A null left side equals only a null right side; otherwise the instance Equals
            // decides.
            return left?.Equals(right) ?? ReferenceEquals(right, null);
        }

        public static bool operator !=(StaticInformation left, StaticInformation right)
        {
            return !(left == right);
        }

        public bool Equals(StaticInformation other)
        {
            // Returns false for null before reading any property, and returns true at once for the
            // same reference.
            if (ReferenceEquals(other, null))
                return false;
            if (ReferenceEquals(this, other))
                return true;
            // Strings compare by ordinal value with ==, so differences in case count. The
            // thermometer arrays are equal when they are the same reference (which includes both
            // being null), or when both are present and SequenceEqual finds the same elements in
            // the same order. A null array and an empty array are not equal.
            return SerialNumber == other.SerialNumber
                && ProductName == other.ProductName
                && DeviceType == other.DeviceType
                && VendorID == other.VendorID
                && DeviceID == other.DeviceID
                && SubsystemID == other.SubsystemID
                && PCBNumber == other.PCBNumber
                && PCBRevision == other.PCBRevision
                && LocalMemorySize == other.LocalMemorySize
                && SystemMemorySize == other.SystemMemorySize
                && AVProcCount == other.AVProcCount
                && Components == other.Components
                && TotalBytesForCPU == other.TotalBytesForCPU
                && TotalBytesInLocalPhysicalLow == other.TotalBytesInLocalPhysicalLow
                && TotalBytesInLocalPhysicalHigh == other.TotalBytesInLocalPhysicalHigh
                && TotalBytesOnDisk == other.TotalBytesOnDisk
                && (Thermometers == other.Thermometers
                    || (Thermometers != null && other.Thermometers != null && Thermometers.SequenceEqual(other.Thermometers)));
        }

        public override bool Equals(object obj)
        {
            // An object of another type becomes null through the as cast, so Equals(object)
            // returns false for it.
            return Equals(obj as StaticInformation);
        }

        public override int GetHashCode()
        {
            // Hashes the same properties that Equals compares, in a fixed order; the builder's
            // implicit conversion to int produces the result.
            var builder = new HashCodeBuilder(0);
            builder.Add(SerialNumber);
            builder.Add(ProductName);
            // DeviceType and Components use the two-argument Add overload with null, as the
            // thermometer array does below.
            builder.Add(DeviceType, null);
            builder.Add(VendorID);
            builder.Add(DeviceID);
            builder.Add(SubsystemID);
            builder.Add(PCBNumber);
            builder.Add(PCBRevision);
            builder.Add(LocalMemorySize);
            builder.Add(SystemMemorySize);
            builder.Add(AVProcCount);
            builder.Add(Components, null);
            // The ulong totals are passed as double, which keeps only 53 bits of precision. For
            // example, 9007199254740993 and 9007199254740992 both become 9007199254740992.0, so
            // they hash the same even though Equals tells them apart.
            builder.Add((double)TotalBytesForCPU);
            builder.Add((double)TotalBytesInLocalPhysicalLow);
            builder.Add((double)TotalBytesInLocalPhysicalHigh);
            builder.Add((double)TotalBytesOnDisk);
            builder.Add(Thermometers, null);
            return builder;
        }

        public object DeepClone()
        {
            // Strings are shared because they are immutable, and enums and numbers are copied by
            // value. The thermometer array is rebuilt from each element's DeepClone, so every
            // element must be non-null, and a clone that is not a Thermometer becomes null through
            // the as cast.
            return new StaticInformation
            {
                SerialNumber = SerialNumber,
                ProductName = ProductName,
                DeviceType = DeviceType,
                VendorID = VendorID,
                DeviceID = DeviceID,
                SubsystemID = SubsystemID,
                PCBNumber = PCBNumber,
                PCBRevision = PCBRevision,
                LocalMemorySize = LocalMemorySize,
                SystemMemorySize = SystemMemorySize,
                AVProcCount = AVProcCount,
                Components = Components,
                TotalBytesForCPU = TotalBytesForCPU,
                TotalBytesInLocalPhysicalLow = TotalBytesInLocalPhysicalLow,
                TotalBytesInLocalPhysicalHigh = TotalBytesInLocalPhysicalHigh,
                TotalBytesOnDisk = TotalBytesOnDisk,
                Thermometers = Thermometers?.Select(p => p.DeepClone() as Thermometer).ToArray()
            };
        }
    }
}
