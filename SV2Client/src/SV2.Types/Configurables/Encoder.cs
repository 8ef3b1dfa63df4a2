/*
 * Holds one encoder's configuration as a data contract and gives it value equality: module id,
 * profile index, preset, input connector, audio gain, and optional H264 or MPEG2 video settings.
 * The == and != operators settle the reference and null cases, then pass the rest to the typed
 * Equals. Equals compares the scalar fields first and the nested settings objects last.
 * GetHashCode folds in the same fields, using 0 for a settings object that is absent.
 */
namespace SV2.Types
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;

    using ServiceStack;

    [DataContract]
    [Runtime(@"Local")]
    [Api(Description = "Encoder model.")]
    public class Encoder : ConfigurableObject, IEquatable<Encoder>
    {
        [DataMember]
        [ApiMember(Name = nameof(ModuleID), Description = "Id of the module.")]
        public Guid ModuleID { get; set; }

        [DataMember]
        [ApiMember(Name = nameof(ProfileIndex), Description = "Index of the EncoderProfile to apply. The property is used only if CustomVideoEncoderSettings are set by client, in other case the encoder uses Preset.Profile property value to obtain default setting from the profile with that index.")]
        public int ProfileIndex { get; set; }

        [DataMember]
        [ApiMember(Name = nameof(Preset), Description = "Built-in preset to apply.")]
        [ApiAllowableValues(nameof(Preset), typeof(EncoderPreset))]
        public EncoderPreset Preset { get; set; }

        [DataMember]
        [ApiMember(Name = nameof(PhysicalConnectorIndex), Description = "Index of the physical connector providing the input signal.")]
        public uint PhysicalConnectorIndex { get; set; }

        [DataMember(IsRequired = false)]
        [ApiMember(Name = nameof(AudioGain), Description = "Audio gain.")]
        public int AudioGain { get; set; }

        [DataMember(IsRequired = false)]
        [ApiMember(Name = nameof(H264VideoEncoderSettings), Description = "H264 video encoder settings.")]
        public H264VideoEncoderSettings H264VideoEncoderSettings { get; set; }

        [DataMember(IsRequired = false)]
        [ApiMember(Name = nameof(MPEG2VideoEncoderSettings), Description = "MPEG2 video encoder settings.")]
        public MPEG2VideoEncoderSettings MPEG2VideoEncoderSettings { get; set; }

        /// <summary>
        /// Two null references are equal through the first ReferenceEquals check. If exactly one
        /// side is null, the result is false before Equals is called, so Equals never runs on a
        /// null left operand.
        /// </summary>
        public static bool operator ==(Encoder left, Encoder right)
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

        public static bool operator !=(Encoder left, Encoder right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as Encoder);
        }

        public bool Equals(Encoder other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The runtime types must match exactly, so an instance of a subclass never equals a
            // plain Encoder, even when every shared field matches.
            if (this.GetType() != other.GetType())
            {
                return false;
            }

            // Besides the scalar fields, each settings object must be null on both sides or
            // non-null on both. Their contents are compared only after this holds.
            bool isEqual = this.ModuleID.Equals(other.ModuleID)
                && this.ProfileIndex == other.ProfileIndex
                && this.Preset == other.Preset
                && this.PhysicalConnectorIndex == other.PhysicalConnectorIndex
                && this.AudioGain == other.AudioGain
                && (ReferenceEquals(this.H264VideoEncoderSettings, null) == ReferenceEquals(other.H264VideoEncoderSettings, null))
                && (ReferenceEquals(this.MPEG2VideoEncoderSettings, null) == ReferenceEquals(other.MPEG2VideoEncoderSettings, null));
            // The two branches are exclusive. When H264 settings are present, only they are
            // compared in depth, and the MPEG2 settings are compared in depth only when the H264
            // settings are null on both sides.
            if (isEqual && (!ReferenceEquals(this.H264VideoEncoderSettings, null)))
            {
                isEqual = this.H264VideoEncoderSettings.Equals(other.H264VideoEncoderSettings);
            }
            else if (isEqual && (!ReferenceEquals(this.MPEG2VideoEncoderSettings, null)))
            {
                isEqual = this.MPEG2VideoEncoderSettings.Equals(other.MPEG2VideoEncoderSettings);
            }

            return isEqual;
        }

        public override int GetHashCode()
        {
            // Overflow wraps instead of throwing, which the repeated multiply-and-add depends on.
            unchecked
            {
                const int prime = 97;

                // Each step is hash * 97 + the next field's hash. For example, a running value of
                // 2 followed by a ProfileIndex hash of 3 gives 2 * 97 + 3 = 197. An absent
                // settings object adds 0.
                int hashCode = this.ModuleID.GetHashCode();
                hashCode = hashCode * prime + this.ProfileIndex.GetHashCode();
                hashCode = hashCode * prime + this.Preset.GetHashCode();
                hashCode = hashCode * prime + this.PhysicalConnectorIndex.GetHashCode();
                hashCode = hashCode * prime + this.AudioGain.GetHashCode();
                hashCode = hashCode * prime + (ReferenceEquals(this.H264VideoEncoderSettings, null) ? 0 : this.H264VideoEncoderSettings.GetHashCode());
                hashCode = hashCode * prime + (ReferenceEquals(this.MPEG2VideoEncoderSettings, null) ? 0 : this.MPEG2VideoEncoderSettings.GetHashCode());
                return hashCode;
            }
        }
    }
}
