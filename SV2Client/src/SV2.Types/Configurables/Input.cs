/*
 * Holds the configurable parameters of one device input: port index, optional gain index, selected
 * audio source, embedder channel mapping and lip-sync delay. It has value equality and a hash over
 * the same five members. Equals checks the plain integers first, then the nullable gain and
 * whether the mapping is present, and compares the mapping's contents only after all of that
 * matches.
 */
namespace SV2.Types
{
    using System;
    using System.Runtime.Serialization;
    
    using ServiceStack;

    [DataContract]
    [Runtime(@"Local")]
    [Api(Description = "Represents the parameters of the device's input(s).")]
    public class Input : ConfigurableObject, IEquatable<Input>
    {
        [DataMember]
        [ApiMember(Name = "PortIndex", Description = "Input port index (physical connector index).")]
        public uint PortIndex { get; set; }

        [DataMember(IsRequired = false)]
        [ApiMember(Name = "AudioGain", Description = "Audio gain in terms of index to the set of gains supported by the hardware.")]
        public int? AudioGain { get; set; }

        [DataMember(IsRequired = false)]
        [ApiMember(Name = "SelectedAudioSourceIndex", Description = "Select the Channel on input to encoder. If all input audio channels have the same source then use ‘EntireAudioStream’ which is default value.")]
        public int SelectedAudioSourceIndex { get; set; } = -1;

        [DataMember(IsRequired = false)]
        [ApiMember(Name = nameof(AudioChannelsEmbedderMapping), Description = "Specify here audio channel(s) to be embedded into HDIO. There are 16 fields each defined as a pair, e.g. for the first audio channel -The index of audio channel - One number from 1 to 48. -AudioPair[0].DestEmbedChan. For the remaining 15 channel, the following fields are: DestEmbedChan1, DestEmbedChan2, …DestEmbedChan15.")]
        public AudioChannelsEmbedderMapping AudioChannelsEmbedderMapping { get; set; }

        [DataMember(IsRequired = false)]
        [ApiMember(Name = "LipSyncMs", Description = "Delay Audio path by LipSyncMs ms to override default A/V synchronization.")]
        public int LipSyncMs { get; set; }

        public static bool operator ==(Input left, Input right)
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

        public static bool operator !=(Input left, Input right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as Input);
        }

        public bool Equals(Input other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            if (this.GetType() != other.GetType())
            {
                return false;
            }

            // The cheap integer comparisons run first, so the nested mapping comparison is reached
            // only when everything else already matches.
            bool isEqual = this.PortIndex == other.PortIndex
                && this.SelectedAudioSourceIndex == other.SelectedAudioSourceIndex
                && this.LipSyncMs == other.LipSyncMs;
            if (isEqual)
            {
                // AudioGain uses lifted nullable equality: two nulls are equal, and null against 5
                // is not. The mapping must be null on both sides or present on both.
                isEqual = this.AudioGain == other.AudioGain
                    && (ReferenceEquals(this.AudioChannelsEmbedderMapping, null) == ReferenceEquals(other.AudioChannelsEmbedderMapping, null));
            }
            // This is reached only when both mappings are non-null, so the other side is
            // guaranteed to have a mapping here.
            if (isEqual && !(ReferenceEquals(this.AudioChannelsEmbedderMapping, null)))
            {
                isEqual = this.AudioChannelsEmbedderMapping.Equals(other.AudioChannelsEmbedderMapping);
            }

            return isEqual;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Each member is folded in as hash * 97 + its hash, with overflow wrapping. A
                // missing mapping contributes 0.
                const int prime = 97;
                int hashCode = this.PortIndex.GetHashCode();
                // A null AudioGain hashes to 0, because Nullable<int>.GetHashCode returns 0 when
                // no value is present.
                hashCode = hashCode * prime + this.AudioGain.GetHashCode();
                hashCode = hashCode * prime + this.SelectedAudioSourceIndex.GetHashCode();
                hashCode = hashCode * prime + (ReferenceEquals(this.AudioChannelsEmbedderMapping, null) ? 0 : this.AudioChannelsEmbedderMapping.GetHashCode());
                hashCode = hashCode * prime + this.LipSyncMs.GetHashCode();
                return hashCode;
            }
        }
    }
}
