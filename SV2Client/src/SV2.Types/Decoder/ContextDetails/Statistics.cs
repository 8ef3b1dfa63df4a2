using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using SV2.Types.Extensions;
using SV2.Types.Utilities;

namespace SV2.Types.Decoder.ContextDetails
{
    /// <summary>
    /// Device performance stats
    /// </summary>
    [Serializable]
    [DataContract]
    [ServiceStack.Api(Description = "Device Performance Stats.")]
    public class Statistics : IDeepCloneable, IEquatable<Statistics>
    {
        /// <summary>
        /// Device UTC time
        /// </summary>
        [DataMember(IsRequired = false)]
        [ServiceStack.ApiMember(Name = "UtcTime", Description = "The time of the device unit.")]
        public SystemTime UtcTime { get; set; }

        /// <summary>
        /// Gets or sets whether or not the device time (UTCTime) is NTP synchronized.
        /// </summary>
        [DataMember(IsRequired = false)]
        [ServiceStack.ApiMember(Name = "NtpSynchronized", Description = "Boolean value indicating whether or not the time of the unit is NTP synchronized.")]
        public Boolean NtpSynchronized { get; set; }

        /// <summary>
        /// Gets or sets the device UTC UtcOffset (the timezone UTC offset of the unit when it created the context)
        /// </summary>
        [DataMember(IsRequired = false)]
        [ServiceStack.ApiMember(Name = "UtcOffset", Description = "Time zone information (as a UTC offset) of the unit when it created the current context.")]
        public TimeSpan UtcOffset { get; set; }

        /// <summary>
        /// Device CPU usage
        /// </summary>
        [DataMember(IsRequired = false)]
        [ServiceStack.ApiMember(Name = "CPUUsage", Description = "Device CPU usage.")]
        public double CPUUsage { get; set; }

        /// <summary>
        /// device Video decoding
        /// </summary>
        [DataMember(IsRequired = false)]
        [ServiceStack.ApiMember(Name = "VideoDecoding", Description = "Device Video decoding usage.")]
        public double VideoDecoding { get; set; }

        /// <summary>
        /// device Video processing
        /// </summary>
        [DataMember(IsRequired = false)]
        [ServiceStack.ApiMember(Name = "VideoProcessing", Description = "Device Video Processing usage.")]
        public double VideoProcessing { get; set; }

        /// <summary>
        /// Number of bytes available for used by the CPU (RAM).
        /// </summary>
        [DataMember(IsRequired = false)]
        [ServiceStack.ApiMember(Name = "FreeBytesForCPU", Description = "Number of available bytes for the CPU (RAM).")]
        public UInt64 FreeBytesForCPU { get; set; }

        /// <summary>
        /// Number of bytes available in the local-physical-low memory (Video)
        /// </summary>
        [DataMember(IsRequired = false)]
        [ServiceStack.ApiMember(Name = "FreeBytesInLocalPhysicalLow", Description = "Number of available bytes in the Local-Physical-Low heap memory (Video memory).")]
        public UInt64 FreeBytesInLocalPhysicalLow { get; set; }

        /// <summary>
        /// Number of bytes available in the local-physical-high memory (Video)
        /// </summary>
        [DataMember(IsRequired = false)]
        [ServiceStack.ApiMember(Name = "FreeBytesInLocalPhysicalHigh", Description = "Number of available bytes in the Local-Physical-High heap memory (Video memory).")]
        public UInt64 FreeBytesInLocalPhysicalHigh { get; set; }

        /// <summary>
        /// Number of bytes available in the disk
        /// </summary>
        [DataMember(IsRequired = false)]
        [ServiceStack.ApiMember(Name = "FreeBytesOnDisk", Description = "Number of available bytes on the disk drive.")]
        public UInt64 FreeBytesOnDisk { get; set; }

        /// <summary>
        /// Gets or sets the device thermometer temperatures (thermometer Id -> value in Celsius). If a thermometer is missing from the dictionary, 
        /// its value did not change.
        /// </summary>
        [DataMember(IsRequired = false)]
        [ServiceStack.ApiMember(Name = "ThermometerTemperatures", Description = "Dictionary of thermometer values. It maps a thermometer Id to its current thermometer value (Celsius). If a thermometer is missing, its value did not change.", AllowMultiple = true)]
        public Dictionary<int, double> ThermometerTemperatures { get; set; }

        /// <summary>
        /// Latency (in microseconds) (output index -> latency).
        /// </summary>
        [DataMember(IsRequired = false)]
        [ServiceStack.ApiMember(Name = "Latencies", Description = "Dictionary of output latencies. It maps an output index to its current latency (in microseconds).", AllowMultiple = true)]
        public Dictionary<UInt32, UInt32> Latencies { get; set; }

        /// <summary>
        /// Dictionary of fixed latency statuses. It maps an output index to its current fixed latency status.
        /// </summary>
        [DataMember(IsRequired = false)]
        [ServiceStack.ApiMember(Name = "FixedLatencyStatuses", Description = "Dictionary of fixed latency statuses. It maps an output index to its current fixed latency status.", AllowMultiple = true)]
        public Dictionary<UInt32, FixedLatencyStatus> FixedLatencyStatuses { get; set; }

        /// <summary>
        /// List of URIs of streams that have a refused KSV link.
        /// </summary>
        [DataMember(IsRequired = false)]
        [ServiceStack.ApiMember(Name = "RefusedKSVLinkStreamUris", Description = "The list of URIs of streams that have a refused KSV link.", AllowMultiple = true)]
        public List<Uri> RefusedKSVLinkStreamUris { get; set; }

        /// <summary>
        /// Video Processing Overload boolean value.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        [ServiceStack.ApiMember(Name = "IsVideoProcessingOverloaded", Description = "Boolean value indicating whether or not the decoder's video processing engine is being overloaded.")]
        public bool IsVideoProcessingOverloaded { get; set; }

        /// <summary>
        /// Source Slower than real-time overload boolean value.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        [ServiceStack.ApiMember(Name = "IsSourceSlowerThanRealtime", Description = "Boolean value indicating whether or not a source is running slower than the target frame per second.")]
        public bool IsSourceSlowerThanRealtime { get; set; }

        /// <summary>
        /// Video Decoding Overload boolean value.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        [ServiceStack.ApiMember(Name = "IsVideoDecodingOverloaded", Description = "Boolean value indicating whether or not the decoder's video decoding engine is being overloaded.")]
        public bool IsVideoDecodingOverloaded { get; set; }

        /// <summary>
        /// Is TextLine Cropped boolean value.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        [ServiceStack.ApiMember(Name = "IsTextLineCropped", Description = "Boolean value indicating whether or not the pipeline contains a TextLine module that is cropped.")]
        public bool IsTextLineCropped { get; set; }

        /// <summary>
        /// Is Failsafe Missing boolean value.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        [ServiceStack.ApiMember(Name = "IsFailsafeMissing", Description = "Boolean value indicating whether or not the failsafe is missing.")]
        public bool IsFailsafeMissing { get; set; }

        /// <summary>
        /// Two null operands are equal; a null and a non-null operand are not.
        /// </summary>
        public static Boolean operator ==(Statistics left, Statistics right)
        {
            return left.IsNull() ? right.IsNull() : left.Equals(right);
        }

        public static Boolean operator !=(Statistics left, Statistics right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Tests the equality of this object with another.
        /// </summary>
        /// <param name="other">An other object</param>
        /// <returns>True if equal, false otherwise.</returns>
        public Boolean Equals(Statistics other)
        {
            // An instance is never equal to null.
            if (other.IsNull())
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            Boolean bValue;

            // Doubles use ==, so a NaN in CPUUsage, VideoDecoding or VideoProcessing makes an
            // instance unequal to any other, even an exact copy; only the reference check above
            // returns true then. UtcTime goes through SystemTime's own ==.
            bValue = UtcTime == other.UtcTime &&
                     NtpSynchronized == other.NtpSynchronized &&
                     UtcOffset == other.UtcOffset &&
                     CPUUsage == other.CPUUsage &&
                     VideoDecoding == other.VideoDecoding &&
                     VideoProcessing == other.VideoProcessing &&
                     FreeBytesForCPU == other.FreeBytesForCPU &&
                     FreeBytesInLocalPhysicalLow == other.FreeBytesInLocalPhysicalLow &&
                     FreeBytesInLocalPhysicalHigh == other.FreeBytesInLocalPhysicalHigh &&
                     FreeBytesOnDisk == other.FreeBytesOnDisk;

            // Sorting by key makes insertion order irrelevant: {1: 40.0, 2: 41.5} equals {2: 41.5,
            // 1: 40.0}. A null dictionary matches only null, not an empty one. Because a missing
            // thermometer means its value did not change, a partial update is not equal to a full
            // snapshot with the same readings.
            if (bValue)
            {
                // Compare Thermometers
                bValue = ThermometerTemperatures == null
                    ? other.ThermometerTemperatures == null
                    : other.ThermometerTemperatures != null && ThermometerTemperatures.OrderBy(p => p.Key).SequenceEqual(other.ThermometerTemperatures.OrderBy(p => p.Key));
            }

            // Latencies use the same key-sorted comparison, and each value must match exactly.
            if (bValue)
            {
                // Compare latencies
                bValue = Latencies == null
                    ? other.Latencies == null
                    : other.Latencies != null && Latencies.OrderBy(p => p.Key).SequenceEqual(other.Latencies.OrderBy(p => p.Key));
            }

            // Fixed latency statuses use the same key-sorted comparison.
            if (bValue)
            {
                // Compare fixed latency statuses
                bValue = FixedLatencyStatuses == null
                    ? other.FixedLatencyStatuses == null
                    : other.FixedLatencyStatuses != null && FixedLatencyStatuses.OrderBy(p => p.Key).SequenceEqual(other.FixedLatencyStatuses.OrderBy(p => p.Key));
            }

            // These flags are left out of serialized output when false, so they read back as false
            // and a round trip keeps them equal.
            if (bValue)
            {
                bValue = IsVideoProcessingOverloaded == other.IsVideoProcessingOverloaded &&
                         IsSourceSlowerThanRealtime == other.IsSourceSlowerThanRealtime &&
                         IsVideoDecodingOverloaded == other.IsVideoDecodingOverloaded &&
                         IsTextLineCropped == other.IsTextLineCropped &&
                         IsFailsafeMissing == other.IsFailsafeMissing;
            }

            // URIs are compared as sorted strings, so list order is ignored but duplicates count:
            // [b, a] equals [a, b], while [a, a] does not equal [a]. Null entries become null
            // strings, which the default comparer sorts first.
            if (bValue)
            {
                // Compare Refused link keys
                List<string> uris = this.RefusedKSVLinkStreamUris?.Select(uri => uri == null ? null : uri.ToString()).OrderBy(s => s).ToList();
                // Comparing the text instead of Uri objects keeps fragment differences, which Uri
                // equality ignores.
                List<string> otherUris = other.RefusedKSVLinkStreamUris?.Select(uri => uri == null ? null : uri.ToString()).OrderBy(s => s).ToList();

                bValue = uris == null
                    ? otherUris == null
                    : otherUris != null && uris.SequenceEqual(otherUris);
            }

            // Each block runs only while bValue is still true, so the first mismatch skips the
            // later sorting work.
            return bValue;
        }

        public override Boolean Equals(Object obj)
        {
            return Equals(obj as Statistics);
        }

        /// <summary>
        /// Gets the hash code of the current object.
        /// </summary>
        /// <returns>An integer hash code.</returns>
        public override Int32 GetHashCode()
        {
            // Every member compared in Equals is added here. When a member is added to one method,
            // add it to the other too.
            HashCodeBuilder hashCodeBuilder = new HashCodeBuilder();

            hashCodeBuilder.Add(UtcTime);
            hashCodeBuilder.Add(NtpSynchronized);
            hashCodeBuilder.Add(UtcOffset);
            hashCodeBuilder.Add(CPUUsage);
            hashCodeBuilder.Add(VideoDecoding);
            hashCodeBuilder.Add(VideoProcessing);
            hashCodeBuilder.Add(FreeBytesForCPU);
            hashCodeBuilder.Add(FreeBytesInLocalPhysicalLow);
            hashCodeBuilder.Add(FreeBytesInLocalPhysicalHigh);
            hashCodeBuilder.Add(FreeBytesOnDisk);
            hashCodeBuilder.Add(ThermometerTemperatures);
            hashCodeBuilder.Add(Latencies);
            hashCodeBuilder.Add(IsVideoProcessingOverloaded);
            hashCodeBuilder.Add(IsSourceSlowerThanRealtime);
            hashCodeBuilder.Add(IsVideoDecodingOverloaded);
            hashCodeBuilder.Add(FixedLatencyStatuses);
            hashCodeBuilder.Add(IsTextLineCropped);
            hashCodeBuilder.Add(IsFailsafeMissing);
            hashCodeBuilder.Add(RefusedKSVLinkStreamUris);

            return hashCodeBuilder;
        }

        /// <summary>
        /// Deep clone this instance.
        /// </summary>
        /// <returns>The deep cloned instance.</returns>
        public Object DeepClone()
        {
            if (this.IsNull())
            {
                return null;
            }

            // The dictionaries and the URI list get new containers, so changes to the copy's
            // collections do not reach the original. Their keys and values are value types and Uri
            // instances are immutable, so sharing the elements is enough. UtcTime is assigned as
            // is, not cloned.
            return new Statistics
            {
                UtcTime = this.UtcTime,
                NtpSynchronized = this.NtpSynchronized,
                UtcOffset = this.UtcOffset,
                CPUUsage = this.CPUUsage,
                VideoDecoding = this.VideoDecoding,
                VideoProcessing = this.VideoProcessing,
                FreeBytesForCPU = this.FreeBytesForCPU,
                FreeBytesInLocalPhysicalLow = this.FreeBytesInLocalPhysicalLow,
                FreeBytesInLocalPhysicalHigh = this.FreeBytesInLocalPhysicalHigh,
                FreeBytesOnDisk = this.FreeBytesOnDisk,
                ThermometerTemperatures = this.ThermometerTemperatures == null ? null : new Dictionary<Int32, Double>(this.ThermometerTemperatures),
                Latencies = this.Latencies == null ? null : new Dictionary<UInt32, UInt32>(this.Latencies),
                FixedLatencyStatuses = this.FixedLatencyStatuses == null ? null : new Dictionary<UInt32, FixedLatencyStatus>(this.FixedLatencyStatuses),
                IsVideoProcessingOverloaded = this.IsVideoProcessingOverloaded,
                IsSourceSlowerThanRealtime = this.IsSourceSlowerThanRealtime,
                IsVideoDecodingOverloaded = this.IsVideoDecodingOverloaded,
                IsTextLineCropped = this.IsTextLineCropped,
                IsFailsafeMissing = this.IsFailsafeMissing,
                RefusedKSVLinkStreamUris = this.RefusedKSVLinkStreamUris == null ? null : new List<Uri>(this.RefusedKSVLinkStreamUris)
            };
        }
    }
}
