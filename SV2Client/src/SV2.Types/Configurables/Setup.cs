/*
 * Carries device setup values: a throughput limit, the device name and label, and the automatic
 * storage selection switch. Each is nullable or a reference type, so each can be absent. Equality
 * compares the four values directly, and the hash mixes the same four, so objects that compare
 * equal also hash alike.
 */
namespace SV2.Types
{
    using System;
    using System.Runtime.Serialization;
    
    using ServiceStack;

    [DataContract]
    [Runtime(@"Local")]
    [Api(Description = "Represents the Setup configuration.")]
    public class Setup : ConfigurableObject, IEquatable<Setup>
    {
        [DataMember(IsRequired = false)]
        [GreaterOrEqualThan(9000000)]
        [LessThan(100000000)]
        [Comparer]
        [ApiMember(
            Name = nameof(DataThroughputLimitBps),
            Description = "Network data throughput limit, set to -1 to allow best throughput speed bandwidth possible.",
            ParameterType = "query",
            DataType = "int"
            )]
        public int? DataThroughputLimitBps { get; set; }

        /// <summary>
        /// DeviceName and DeviceLabel are plain strings, so null, empty and whitespace-only values
        /// are all distinct for equality.
        /// </summary>
        [DataMember(IsRequired = false)]
        [ApiMember(Name = nameof(DeviceName), Description = "Device name.")]
        [DevicePropertyName(PropertyEnum.DeviceName)]
        [AlwaysRefreshProperty]
        [StringLength(100)]
        [Comparer]
        public string DeviceName { get; set; }

        [DataMember(IsRequired = false)]
        [ApiMember(Name = nameof(DeviceLabel), Description = "Device label.")]
        [DevicePropertyName(PropertyEnum.DeviceLabel)]
        [AlwaysRefreshProperty]
        [StringLength(100)]
        [Comparer]
        public string DeviceLabel { get; set; }

        [DataMember]
        [ApiMember(Name = nameof(AutomaticStorageSelection), Description = "Enables or disables automatic storage selection.", FallbackToDefaultValue = true)]
        [AlwaysRefreshProperty]
        [Comparer]
        public bool? AutomaticStorageSelection { get; set; }

        /// <summary>
        /// Two nulls are equal, and one null against an instance is unequal. Only non-null pairs
        /// reach Equals.
        /// </summary>
        public static bool operator ==(Setup left, Setup right)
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

        public static bool operator !=(Setup left, Setup right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as Setup);
        }

        public bool Equals(Setup other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The runtime types must match exactly, so a derived setup type never equals a plain
            // Setup.
            if (this.GetType() != other.GetType())
            {
                return false;
            }

            // The nullable members compare with lifted ==, so null equals only null. Strings
            // compare by ordinal value, so "Cam1" and "cam1" differ.
            return this.DataThroughputLimitBps == other.DataThroughputLimitBps
                && this.DeviceName == other.DeviceName
                && this.DeviceLabel == other.DeviceLabel
                && this.AutomaticStorageSelection == other.AutomaticStorageSelection;
        }

        /// <summary>
        /// Each step multiplies by 349 and XORs in the next member's hash, with overflow wrapping.
        /// A null DataThroughputLimitBps hashes to 0, and null strings and a null
        /// AutomaticStorageSelection contribute 0.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = this.DataThroughputLimitBps.GetHashCode();
                hashCode = (hashCode * 349) ^ (this.DeviceName == null ? 0 : this.DeviceName.GetHashCode());
                hashCode = (hashCode * 349) ^ (this.DeviceLabel == null ? 0 : this.DeviceLabel.GetHashCode());
                hashCode = (hashCode * 349) ^ (this.AutomaticStorageSelection == null ? 0 : this.AutomaticStorageSelection.GetHashCode());
                return hashCode;
            }
        }
    }
}
