/*
 * Describes one stream: its own module id, the id of the encoder feeding it, and optional
 * transport-stream, RTP and SDI IP settings. It has value equality and a hash. Equals first checks
 * both ids, and checks that each of the three optional settings objects is present on both sides
 * or absent on both. It then compares each present pair in turn and stops at the first mismatch.
 * GetHashCode uses the same five members, with 0 for any that are absent.
 */
namespace SV2.Types
{
    using System;
    using System.Runtime.Serialization;

    using ServiceStack;

    [DataContract]
    [Runtime(@"Local")]
    [Api(Description = "Stream model.")]
    public class Stream : ConfigurableObject, IEquatable<Stream>
    {
        [DataMember]
        [ApiMember(Name = nameof(ModuleID), Description = "Id of the module.")]
        [Index(0)]
        public Guid ModuleID { get; set; }

        [DataMember]
        [ApiMember(Name = nameof(EncoderId), Description = "Attached encoder module id.")]
        [Index(1)]
        public Guid EncoderId { get; set; }

        [DataMember(IsRequired = false)]
        [ApiMember(Name = nameof(TransportStreamProperties), Description = "Transport mux parameters.")]
        public TransportStreamProperties TransportStreamProperties { get; set; }

        [DataMember(IsRequired = false)]
        [ApiMember(Name = nameof(RtpStreamProperties), Description = "RTP parameters.")]
        public RtpStreamProperties RtpStreamProperties { get; set; }

        [DataMember(IsRequired = false)]
        [ApiMember(Name = nameof(SdiStreamIpConfiguration), Description = "SDI Stream Ip configuration.")]
        public SdiStreamIpConfiguration SdiStreamIpConfiguration { get; set; }

        /// <summary>
        /// Two nulls are equal, and exactly one null is unequal. Only non-null pairs reach Equals.
        /// </summary>
        public static bool operator ==(Stream left, Stream right)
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

        public static bool operator !=(Stream left, Stream right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as Stream);
        }

        public bool Equals(Stream other)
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
            // Stream.
            if (this.GetType() != other.GetType())
            {
                return false;
            }

#pragma warning disable S1067 // Expressions should not be too complex
            // These null-state checks let the later nested comparisons call Equals on this
            // object's settings knowing the other side has a settings object too.
            bool isEqual = this.ModuleID.Equals(other.ModuleID)
                && this.EncoderId.Equals(other.EncoderId)
                && (ReferenceEquals(this.TransportStreamProperties, null) == ReferenceEquals(other.TransportStreamProperties, null))
                && (ReferenceEquals(this.RtpStreamProperties, null) == ReferenceEquals(other.RtpStreamProperties, null))
                && (ReferenceEquals(this.SdiStreamIpConfiguration, null) == ReferenceEquals(other.SdiStreamIpConfiguration, null));
            // The three checks are independent, so every present settings object is compared as
            // long as all earlier ones matched.
            if (isEqual && (!ReferenceEquals(this.TransportStreamProperties, null)))
            {
                isEqual = this.TransportStreamProperties.Equals(other.TransportStreamProperties);
            }
            if (isEqual && (!ReferenceEquals(this.RtpStreamProperties, null)))
            {
                isEqual = this.RtpStreamProperties.Equals(other.RtpStreamProperties);
            }
            if (isEqual && (!ReferenceEquals(this.SdiStreamIpConfiguration, null)))
            {
                isEqual = this.SdiStreamIpConfiguration.Equals(other.SdiStreamIpConfiguration);
            }

            return isEqual;
#pragma warning restore S1067 // Expressions should not be too complex
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Each step is (hash * 181) XOR the next member's hash, with overflow wrapping.
                // For example, 3 followed by a member hash of 5 gives (3 * 181) ^ 5 = 543 ^ 5 =
                // 538.
                int hashCode = this.ModuleID.GetHashCode();
                hashCode = (hashCode * 181) ^ this.EncoderId.GetHashCode();
                hashCode = (hashCode * 181) ^ (ReferenceEquals(this.TransportStreamProperties, null) ? 0 : this.TransportStreamProperties.GetHashCode());
                hashCode = (hashCode * 181) ^ (ReferenceEquals(this.RtpStreamProperties, null) ? 0 : this.RtpStreamProperties.GetHashCode());
                hashCode = (hashCode * 181) ^ (ReferenceEquals(this.SdiStreamIpConfiguration, null) ? 0 : this.SdiStreamIpConfiguration.GetHashCode());
                return hashCode;
            }
        }
    }
}
