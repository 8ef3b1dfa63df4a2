/*
 * Reports one device input: its port, whether it supports audio, video or both, whether each
 * signal is present along with its parameters, the audio input type and sampling formats,
 * passthrough details and the gain range. Equality is conditional. Video members are compared only
 * when AVSupport has the Video flag, and audio and gain members only when it has the Audio flag.
 * Parameter objects are compared only when the matching signal is present. GetHashCode follows the
 * same branches for the parameter parts. DeepClone copies every member and clones nested objects
 * through their own DeepClone.
 */
namespace SV2.Types
{
    using System;
    using System.Linq;
    using System.Runtime.Serialization;
    using ServiceStack;

    [Serializable]
    [DataContract]
    [Api(Description = "Information about a device's audio/video input.")]
    public class InputInformation : IEquatable<InputInformation>, IDeepCloneable
    {
        public InputInformation()
        {
        }

        [DataMember]
        [ApiMember(Name = nameof(PortIndex), Description = "Index of the input port.")]
        public int PortIndex { get; set; }

        [DataMember]
        [ApiMember(Name = nameof(AVSupport), Description = "Supported signals of this input.")]
        [ApiAllowableValues(nameof(AVSupport), typeof(AVCombination))]
        public AVCombination AVSupport { get; set; } = AVCombination.AudioAndVideo;

        [DataMember]
        [ApiMember(Name = nameof(IsVideoSignalPresent), Description = "Indicates whether a video signal is detected at this input.")]
        public bool IsVideoSignalPresent { get; set; }

        [DataMember]
        [ApiMember(Name = nameof(VideoParameters), Description = "Video Signal parameters. Relevant only if IsVideoSignalPresent is true.")]
        public VideoParameters VideoParameters { get; set; }
        
        [DataMember(IsRequired = false)]
        [ApiMember(Name = nameof(AudioInputType), Description = "Audio input signal type. Relevant only if the AVSupport value includes audio.")]
        [ApiAllowableValues(nameof(AudioInputType), typeof(AudioSignalType))]
        public AudioSignalType AudioInputType { get; set; } = AudioSignalType.Digital;

        [DataMember]
        [ApiMember(Name = nameof(IsAudioSignalPresent), Description = "Indicates whether an audio signal is detected at this input.")]
        public bool IsAudioSignalPresent { get; set; }

        [DataMember]
        [ApiMember(Name = nameof(IsAudioSignalCompatible), Description = "Indicates whether the audio signal is compatible and can be captured.")]
        public bool IsAudioSignalCompatible { get; set; }

        [DataMember]
        [ApiMember(Name = nameof(AudioParameters), Description = "Audio Signal parameters. Relevant only if IsAudioSignalPresent is true.")]
        public AudioParameters AudioParameters { get; set; }

        [DataMember(IsRequired = false)]
        [ApiMember(Name = nameof(SupportedAudioSamplingFormats), Description = "Collection of Audio sampling formats supported by this port. Relevant only when AudioInputType is equal to Analog.", AllowMultiple = true)]
        [ApiAllowableValues(nameof(SupportedAudioSamplingFormats), typeof(AudioSamplingFormat))]
        public AudioSamplingFormat[] SupportedAudioSamplingFormats { get; set; } = new AudioSamplingFormat[0];

        [DataMember(IsRequired = false)]
        [ApiMember(Name = nameof(PassthroughInfo), Description = "Input Passthrough information supported by this input.")]
        public PassthroughInfo PassthroughInfo { get; set; }

        [DataMember(IsRequired = false)]
        [ApiMember(Name = nameof(IsGainAdjustable), Description = "Indicates whether the audio gain is adjustable.")]
        public bool IsGainAdjustable { get; set; }

        [DataMember(IsRequired = false)]
        [ApiMember(Name = nameof(MinGain), Description = "Minimum audio gain.")]
        public int MinGain { get; set; }

        [DataMember(IsRequired = false)]
        [ApiMember(Name = nameof(MaxGain), Description = "Maximum audio gain.")]
        public int MaxGain { get; set; }

        [DataMember(IsRequired = false)]
        [ApiMember(Name = nameof(MinGainInDb), Description = "Minimum audio gain in Db.")]
        public double MinGainInDb { get; set; }

        [DataMember(IsRequired = false)]
        [ApiMember(Name = nameof(MaxGainInDb), Description = "Maximum audio gain in Db.")]
        public double MaxGainInDb { get; set; }

        [DataMember(IsRequired = false)]
        [ApiMember(Name = nameof(CurrentGainInDb), Description = "Current audio gain in Db.")]
        public double CurrentGainInDb { get; set; }

        #region Equality and deep cloning methods
        /// <summary>
        /// Two nulls are equal, and exactly one null is unequal. Only non-null pairs reach Equals.
        /// </summary>
        public static bool operator ==(InputInformation left, InputInformation right)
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

        public static bool operator !=(InputInformation left, InputInformation right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as InputInformation);
        }

        public bool Equals(InputInformation other)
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
            // InputInformation.
            if (this.GetType() != other.GetType())
            {
                return false;
            }

#pragma warning disable S1067 // Expressions should not be too complex
            // PortIndex, AVSupport and PassthroughInfo must always match. PassthroughInfo uses its
            // own == operator.
            bool isEqual = this.PortIndex == other.PortIndex
                && this.AVSupport == other.AVSupport
                && this.PassthroughInfo == other.PassthroughInfo;

            // Testing only this.AVSupport is enough because AVSupport has already matched. When
            // the video signal is absent on both sides, differing VideoParameters are ignored.
            if (isEqual && this.AVSupport.HasFlag(AVCombination.Video))
            {
                isEqual = this.IsVideoSignalPresent == other.IsVideoSignalPresent;

                if (isEqual && this.IsVideoSignalPresent)
                {
                    isEqual = this.VideoParameters == other.VideoParameters;
                }
            }

            if (isEqual && this.AVSupport.HasFlag(AVCombination.Audio))
            {
                // Presence and input type must agree before any parameters are compared. With no
                // audio signal on either side, the parameters are skipped.
                isEqual = this.IsAudioSignalPresent == other.IsAudioSignalPresent && this.AudioInputType == other.AudioInputType;
                if (isEqual && this.IsAudioSignalPresent)
                {
                    if (this.AudioInputType == AudioSignalType.Analog)
                    {
                        // When both arrays are present, they are compared element by element and
                        // order matters. Otherwise both must be null, so null against an empty
                        // array is unequal.
                        if (this.SupportedAudioSamplingFormats != null && other.SupportedAudioSamplingFormats != null)
                        {
                            isEqual = this.SupportedAudioSamplingFormats.SequenceEqual(other.SupportedAudioSamplingFormats);
                        }
                        else
                        {
                            isEqual = this.SupportedAudioSamplingFormats == null && other.SupportedAudioSamplingFormats == null;
                        }
                    }
                    else
                    {
                        // Non-analog inputs compare the compatibility flag and AudioParameters,
                        // the latter with that type's own == operator.
                        isEqual = this.IsAudioSignalCompatible == other.IsAudioSignalCompatible && this.AudioParameters == other.AudioParameters;
                    }
                }

                // Gain adjustability is compared whenever the Audio flag is set, even when no
                // audio signal is present.
                if (isEqual)
                {
                    isEqual = this.IsGainAdjustable == other.IsGainAdjustable;
                }

                if (isEqual && this.IsGainAdjustable)
                {
#pragma warning disable S1244 // Floating point numbers should not be tested for equality
                    // The integer gains must match exactly, while each of the three dB values may
                    // differ by up to 0.00001. For example, -12.0 and -12.000005 differ by
                    // 0.000005 and count as equal.
                    isEqual = this.MinGain == other.MinGain
                        && this.MaxGain == other.MaxGain
                        && Math.Abs(this.MinGainInDb - other.MinGainInDb) <= 0.00001
                        && Math.Abs(this.MaxGainInDb - other.MaxGainInDb) <= 0.00001
                        && Math.Abs(this.CurrentGainInDb - other.CurrentGainInDb) <= 0.00001;
#pragma warning restore S1244 // Floating point numbers should not be tested for equality
                }
            }

            return isEqual;
#pragma warning restore S1067 // Expressions should not be too complex
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = this.PortIndex.GetHashCode();
                hash = ((hash << 2) | (hash >> 30)) + this.AVSupport.GetHashCode();
                hash = ((hash << 2) | (hash >> 30)) + this.IsVideoSignalPresent.GetHashCode();
                hash = ((hash << 2) | (hash >> 30)) + this.IsAudioSignalPresent.GetHashCode();
                hash = ((hash << 2) | (hash >> 30)) + (this.PassthroughInfo?.GetHashCode() ?? 0);
                // These flag-dependent parts start at 0 and stay 0 in the cases where Equals skips
                // the matching members.
                int videoHash = 0, audioHash = 0, audioInputType = 0, formatHash = 0;

                if (this.AVSupport.HasFlag(AVCombination.Video) && this.IsVideoSignalPresent)
                {
                    videoHash = this.VideoParameters?.GetHashCode() ?? 0;
                }

                if (this.AVSupport.HasFlag(AVCombination.Audio) && this.IsAudioSignalPresent)
                {
                    audioInputType = this.AudioInputType.GetHashCode();

                    if (this.AudioInputType == AudioSignalType.Analog)
                    {
                        // A null format array is treated as empty. The formats are folded in order
                        // with the same shift-and-add step; for example, formats hashing to 1 and
                        // 2 give 1, then (4 | 0) + 2 = 6.
                        foreach (AudioSamplingFormat format in this.SupportedAudioSamplingFormats ?? new AudioSamplingFormat[0])
                        {
                            formatHash = ((formatHash << 2) | (formatHash >> 30)) + format.GetHashCode();
                        }
                    }
                    else
                    {
                        audioHash = this.AudioParameters?.GetHashCode() ?? 0;
                    }
                }

                // The compatibility flag is mixed in only for present non-analog audio, the same
                // case in which Equals compares it.
                hash = ((hash << 2) | (hash >> 30))
                    + (this.AVSupport.HasFlag(AVCombination.Audio) && this.IsAudioSignalPresent && this.AudioInputType != AudioSignalType.Analog ? this.IsAudioSignalCompatible.GetHashCode() : 0);
                hash = ((hash << 2) | (hash >> 30)) + videoHash;
                hash = ((hash << 2) | (hash >> 30)) + audioHash;
                hash = ((hash << 2) | (hash >> 30)) + audioInputType;
                hash = ((hash << 2) | (hash >> 30)) + formatHash;

                hash = ((hash << 2) | (hash >> 30)) + this.IsGainAdjustable.GetHashCode();
                // The gain values are mixed in only when gain is adjustable.
                if (this.IsGainAdjustable)
                {
                    hash = ((hash << 2) | (hash >> 30)) + this.MinGain.GetHashCode();
                    hash = ((hash << 2) | (hash >> 30)) + this.MaxGain.GetHashCode();
                    hash = ((hash << 2) | (hash >> 30)) + this.MinGainInDb.GetHashCode();
                    hash = ((hash << 2) | (hash >> 30)) + this.MaxGainInDb.GetHashCode();
                    hash = ((hash << 2) | (hash >> 30)) + this.CurrentGainInDb.GetHashCode();
                }

                return hash;
            }
        }

        public virtual object DeepClone()
        {
            // Always creates a new InputInformation and fills it through the typed overload.
            return this.DeepClone(new InputInformation());
        }

        /// <summary>
        /// Overwrites every member of obj and returns it. VideoParameters, AudioParameters and
        /// PassthroughInfo are cloned through their own DeepClone and stay null when they are null.
        /// </summary>
        public InputInformation DeepClone(InputInformation obj)
        {
            obj.PortIndex = this.PortIndex;
            obj.AVSupport = this.AVSupport;
            obj.IsVideoSignalPresent = this.IsVideoSignalPresent;
            obj.VideoParameters = this.VideoParameters?.DeepClone() as VideoParameters;
            obj.AudioInputType = this.AudioInputType;
            obj.IsAudioSignalPresent = this.IsAudioSignalPresent;
            obj.IsAudioSignalCompatible = this.IsAudioSignalCompatible;
            obj.AudioParameters = this.AudioParameters?.DeepClone() as AudioParameters;
            obj.PassthroughInfo = this.PassthroughInfo?.DeepClone() as PassthroughInfo;
            // The copy always gets a new array, the same length as the source, or length 0 when
            // the source is null. Array.CopyTo then copies the elements, and the ?. operator skips
            // it when the source is null.
            obj.SupportedAudioSamplingFormats = new AudioSamplingFormat[this.SupportedAudioSamplingFormats?.Length ?? 0];
            this.SupportedAudioSamplingFormats?.CopyTo(obj.SupportedAudioSamplingFormats, 0);
            obj.IsGainAdjustable = this.IsGainAdjustable;
            obj.MinGain = this.MinGain;
            obj.MaxGain = this.MaxGain;
            obj.MinGainInDb = this.MinGainInDb;
            obj.MaxGainInDb = this.MaxGainInDb;
            obj.CurrentGainInDb = this.CurrentGainInDb;
            return obj;
        }

        #endregion
    }
}
