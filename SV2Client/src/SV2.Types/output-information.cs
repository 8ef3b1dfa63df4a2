/*
 * Describes one output port: its index, whether it carries audio, video or both, the audio type
 * and volume range, and for video the attached monitor and its mode. Equality first checks a core
 * of index, AV support and volume adjustability. It then checks only the groups the flags switch
 * on: volume values when the volume is adjustable, audio type when the Audio flag is set, and
 * display details when the Video flag is set. GetHashCode applies the same gates. DeepClone copies
 * every property and clones VideoMode.
 */
using SV2.Helpers;
using System;
using System.Runtime.Serialization;

namespace SV2.Types
{
    [Serializable]
    [DataContract]
    public class OutputInformation : IEquatable<OutputInformation>, IDeepCloneable
    {
        #region Properties

        /// <summary>
        /// Label is compared and hashed only for outputs whose AVSupport has the Video flag.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string Label { get; set; }

        [DataMember]
        public int PortIndex { get; set; }

        /// <summary>
        /// Equals and GetHashCode test this value with HasFlag, so its bits decide which property
        /// groups take part.
        /// </summary>
        [DataMember]
        public AVCombination AVSupport { get; set; }

        /// <summary>
        /// Applicable only for Audio out
        /// </summary>
        [DataMember]
        public AudioSignalType AudioOutputType { get; set; } = AudioSignalType.Digital;

        /// <summary>
        /// Applicable only for on-board audio
        /// </summary>
        [DataMember]
        public bool IsVolumeAdjustable { get; set; }

        /// <summary>
        /// Applicable only for on-board audio and only if  IsVolumeAdjustable = true
        /// </summary>
        [DataMember]
        public int MinVolume { get; set; }

        /// <summary>
        /// Applicable only for on-board audio and only if  IsVolumeAdjustable = true
        /// </summary>
        [DataMember]
        public int MaxVolume { get; set; }

        /// <summary>
        /// Applicable only for on-board audio and only if  
        /// IsVolumeAdjustable = true and Current volume in the system is 
        /// higher than MaxVolume. MaxVolume becomes Current Volume.
        /// </summary>
        [DataMember(IsRequired = false)]
        public double MinVolumeInDb { get; set; }

        /// <summary>
        /// Applicable only for on-board audio and only if  IsVolumeAdjustable = true
        /// </summary>
        [DataMember(IsRequired = false)]
        public double MaxVolumeInDb { get; set; }

        /// <summary>
        /// Applicable only for on-board audio and only if  IsVolumeAdjustable = true
        /// </summary>
        [DataMember(IsRequired = false)]
        public double CurrentVolumeInDb { get; set; }

        /// <summary>
        /// Applicable only for Video output
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool MonitorIsPresent { get; set; }

        /// <summary>
        /// Applicable only for Video output
        /// </summary>
        [DataMember(IsRequired = false)]
        public string Manufacturer { get; set; }

        /// <summary>
        /// Applicable only for Video output
        /// </summary>
        [DataMember(IsRequired = false)]
        public string Model { get; set; }

        /// <summary>
        /// Applicable only for HDMI output
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool IsHDCPCapable { get; set; }

        /// <summary>
        /// Applicable only for HDMI output
        /// </summary>
        [DataMember(IsRequired = false)]
        public string HdmiRevision { get; set; }

        /// <summary>
        /// Applicable only for HDMI output
        /// </summary>
        [DataMember(IsRequired = false)]
        public VideoMode VideoMode { get; set; }

        #endregion

        #region Equality

        public static bool operator ==(OutputInformation left, OutputInformation right)
        {
            if (ReferenceEquals(left, right))
                return true;

            if (ReferenceEquals(left, null) || ReferenceEquals(right, null))
                return false;

            return left.Equals(right);
        }

        public static bool operator !=(OutputInformation left, OutputInformation right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as OutputInformation);
        }

        public bool Equals(OutputInformation other)
        {
            if (ReferenceEquals(other, null))
                return false;

            if (ReferenceEquals(this, other))
                return true;

            if (GetType() != other.GetType())
                return false;

            // These three gate everything else. Both sides must agree on them, so the checks below
            // only need this instance's flags.
            var equals = PortIndex == other.PortIndex &&
                         AVSupport == other.AVSupport &&
                         IsVolumeAdjustable == other.IsVolumeAdjustable;

            // The integer volume limits must match exactly, while each of the three decibel values
            // may differ by up to 0.00001. For example, -20.000004 and -20.000001 count as equal.
            if (equals)
                if (IsVolumeAdjustable)
                    equals = MinVolume == other.MinVolume &&
                             MaxVolume == other.MaxVolume &&
                             Math.Abs(MinVolumeInDb - other.MinVolumeInDb) <= 0.00001 &&
                             Math.Abs(MaxVolumeInDb - other.MaxVolumeInDb) <= 0.00001 &&
                             Math.Abs(CurrentVolumeInDb - other.CurrentVolumeInDb) <= 0.00001;

            // AVSupport is treated as flags, so an output with both Audio and Video set goes
            // through this check and through the video check below.
            if (equals)
                if (AVSupport.HasFlag(AVCombination.Audio))
                    equals = AudioOutputType == other.AudioOutputType;

            // Each comparison is combined with &=, so all six run even after one fails. Label,
            // Manufacturer, Model and HdmiRevision compare by string content, and null on both
            // sides counts as equal. IsHDCPCapable takes no part here or in the hash.
            if (equals)
                if (AVSupport.HasFlag(AVCombination.Video))
                {
                    equals &= Label == other.Label;
                    equals &= MonitorIsPresent == other.MonitorIsPresent;
                    equals &= Manufacturer == other.Manufacturer;
                    equals &= Model == other.Model;
                    equals &= HdmiRevision == other.HdmiRevision;
                    equals &= VideoMode == other.VideoMode;
                }

            return equals;
        }

        /// <summary>
        /// Combines parts by shifting left by two, OR-ing in the shift right by 30, and adding.
        /// Gated groups are added under the same flags Equals uses. A null string adds 0, and a
        /// null VideoMode skips its step.
        /// </summary>
        public override int GetHashCode()
        {
            var hashCode = PortIndex.GetHashCode();
            hashCode = ((hashCode << 2) | (hashCode >> 30)) + AVSupport.GetHashCode();
            // The audio type adds 0 when the Audio flag is clear, so an AudioOutputType that is
            // not in use leaves the hash unchanged.
            hashCode = ((hashCode << 2) | (hashCode >> 30)) + (AVSupport.HasFlag(AVCombination.Audio) ? AudioOutputType.GetHashCode() : 0);
            hashCode = ((hashCode << 2) | (hashCode >> 30)) + IsVolumeAdjustable.GetHashCode();

            if (IsVolumeAdjustable)
            {
                hashCode = ((hashCode << 2) | (hashCode >> 30)) + MinVolume.GetHashCode();
                hashCode = ((hashCode << 2) | (hashCode >> 30)) + MaxVolume.GetHashCode();
                hashCode = ((hashCode << 2) | (hashCode >> 30)) + MinVolumeInDb.GetHashCode();
                hashCode = ((hashCode << 2) | (hashCode >> 30)) + MaxVolumeInDb.GetHashCode();
                hashCode = ((hashCode << 2) | (hashCode >> 30)) + CurrentVolumeInDb.GetHashCode();
            }

            if (AVSupport.HasFlag(AVCombination.Video))
            {
                hashCode = ((hashCode << 2) | (hashCode >> 30)) + (Label?.GetHashCode() ?? 0);
                hashCode = ((hashCode << 2) | (hashCode >> 30)) + MonitorIsPresent.GetHashCode();
                hashCode = ((hashCode << 2) | (hashCode >> 30)) + (Manufacturer?.GetHashCode() ?? 0);
                hashCode = ((hashCode << 2) | (hashCode >> 30)) + (Model?.GetHashCode() ?? 0);
                hashCode = ((hashCode << 2) | (hashCode >> 30)) + (HdmiRevision?.GetHashCode() ?? 0);
                // Skips the step entirely when VideoMode is null instead of adding zero.
                if (VideoMode != null)
                    hashCode = ((hashCode << 2) | (hashCode >> 30)) + VideoMode.GetHashCode();
            }

            return hashCode;
        }

        #endregion

        #region Implementation of ICloneable

        public virtual object DeepClone()
        {
            return DeepClone(new OutputInformation());
        }

        /// <summary>
        /// Fills the supplied target and returns it. VideoMode is cloned through its own DeepClone
        /// when present and stays null otherwise. The strings are shared references, and .NET
        /// strings cannot be changed in place.
        /// </summary>
        public OutputInformation DeepClone(OutputInformation obj)
        {
            obj.Label = Label;
            obj.PortIndex = PortIndex;
            obj.AVSupport = AVSupport;
            obj.AudioOutputType = AudioOutputType;
            obj.IsVolumeAdjustable = IsVolumeAdjustable;
            obj.MinVolume = MinVolume;
            obj.MaxVolume = MaxVolume;
            obj.MinVolumeInDb = MinVolumeInDb;
            obj.MaxVolumeInDb = MaxVolumeInDb;
            obj.CurrentVolumeInDb = CurrentVolumeInDb;
            obj.MonitorIsPresent = MonitorIsPresent;
            obj.Manufacturer = Manufacturer;
            obj.Model = Model;
            obj.IsHDCPCapable = IsHDCPCapable;
            obj.HdmiRevision = HdmiRevision;
            obj.VideoMode = VideoMode?.DeepClone() as VideoMode;
            return obj;
        }

        #endregion
    }
}
