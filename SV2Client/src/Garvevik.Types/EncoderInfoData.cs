/*
 * Extends DeviceInfoData with encoder state: stream address, HDMI and analog input detection, the
 * current HDMI input video mode, a delayed-recording flag and a Result. Equality, hashing,
 * ToString and DeepClone each run the DeviceInfoData version first and then handle the encoder
 * fields. The video mode counts toward equality and the hash only while HdmiInVideoPresent is
 * true.
 */
using System;
using System.Text;
using ProtoBuf;

namespace Garvevik.Types
{
    using DeviceType = SV2.Types.DeviceType;

    /// <summary>
    /// Tags 1 to 8 here lie in the subtype's own field space, separate from the ProtoInclude tag 2
    /// under which DeviceInfoData carries this type.
    /// </summary>
    [ProtoContract]
    public class EncoderInfoData : DeviceInfoData, IEquatable<EncoderInfoData>
    {
        #region Constructors
        /// <summary>
        /// The base constructor has already set DeviceType to Unknown, so it is overwritten with
        /// Encoder here. Result starts non-null; GetHashCode, ToString and DeepClone call into it
        /// without a null check.
        /// </summary>
        public EncoderInfoData()
        {
            DeviceType = DeviceType.Encoder;
            StreamAddress = string.Empty;
            HdmiInVideoMode = new VideoMode();
            Result = new Result(ResultValue.Success, ResultSource.Uninitialized);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Current state of the encoder.
        /// </summary>
        [ProtoMember(1)]
        public EncoderState State { get; set; }

        [ProtoMember(2)]
        public string StreamAddress { get; set; }

        /// <summary>
        /// The HDMI video input signal is being sensed.
        /// </summary>
        [ProtoMember(3)]
        public bool HdmiInVideoPresent { get; set; }

        /// <summary>
        /// Current resolution of the HDMI input signal.
        /// Not important if HdmiInVideoPresent = False.
        /// </summary>
        [ProtoMember(4)]
        public VideoMode HdmiInVideoMode { get; set; }


        /// <summary>
        /// An audio source is being sensed on one of the analogue inputs
        /// </summary>
        [ProtoMember(5)]
        public bool AnalogInAudioPresent { get; set; }


        /// <summary>
        /// An audio source is being sensed on the HDMI input
        /// </summary>
        [ProtoMember(6)]
        public bool HdmiInAudioPresent { get; set; }

        /// <summary>
        /// A recording from an external source (e.g. a scheduled recording) is in progress
        /// </summary>
        [ProtoMember(7)]
        public bool DelayedRecordingInProgress { get; set; }

        [ProtoMember(8)]
        public Result Result { get; set; }
        #endregion

        #region Equals

        /// <summary>
        /// Two nulls are equal, and a null left equals only a null right; otherwise the typed
        /// Equals decides.
        /// </summary>
        public static bool operator ==(EncoderInfoData left, EncoderInfoData right)
        {
            if ((object)left == null)
            {
                return (object)right == null;
            }

            // Same thing as left == right but we avoid infinite recursion because this link.
            return left.Equals(right);
        }

        public static bool operator !=(EncoderInfoData left, EncoderInfoData right)
        {
            return !(left == right);
        }

        public override bool Equals(Object obj)
        {
            return Equals(obj as EncoderInfoData);
        }

        /// <summary>
        /// Comparing two encoders through DeviceInfoData-typed references, including with the base
        /// == operator, runs the base Equals(DeviceInfoData), which checks only the inherited
        /// fields.
        /// </summary>
        public bool Equals(EncoderInfoData other)
        {
            if ((object)other == null)
            {
                return false;
            }

            if ((object)this == (object)other)
            {
                return true;
            }

            if (this.GetType() != other.GetType())
            {
                return false;
            }

            // base.Equals checks the inherited fields first; Result is compared with its own ==
            // operator.
            bool areEqual = base.Equals(other) && State == other.State &&
                            HdmiInVideoPresent == other.HdmiInVideoPresent &&
                            HdmiInAudioPresent == other.HdmiInAudioPresent &&
                            AnalogInAudioPresent == other.AnalogInAudioPresent &&
                            DelayedRecordingInProgress == other.DelayedRecordingInProgress &&
                            Result == other.Result;

            if (areEqual)
            {
                // Null and empty stream addresses count as equal.
                if (string.IsNullOrEmpty(StreamAddress))
                {
                    areEqual = string.IsNullOrEmpty(other.StreamAddress);
                }
                else
                {
                    areEqual = StreamAddress == other.StreamAddress;
                }
            }

            // HdmiInVideoPresent already matched above, so both sides agree on whether a signal
            // exists; without one, differing modes are ignored.
            if (areEqual)
            {
                if (HdmiInVideoPresent) // Only compare the video mode when there is a signal present on the input
                {
                    areEqual = HdmiInVideoMode == other.HdmiInVideoMode;
                }
            }

            return areEqual;
        }

        public override int GetHashCode()
        {
            // Starts from the DeviceInfoData hash and adds the encoder fields with the same factor
            // 23. The mode is skipped when no signal is present, mirroring the rule in Equals.
            int hash = base.GetHashCode();
            hash = (hash * 23) + State.GetHashCode();
            hash = (hash * 23) + HdmiInVideoPresent.GetHashCode();
            hash = (hash * 23) + HdmiInAudioPresent.GetHashCode();
            hash = (hash * 23) + AnalogInAudioPresent.GetHashCode();
            hash = (hash * 23) + DelayedRecordingInProgress.GetHashCode();
            hash = (hash * 23) + Result.GetHashCode();

            if (StreamAddress != null)
            {
                hash = (hash*23) + StreamAddress.GetHashCode();
            }

            if (HdmiInVideoPresent && HdmiInVideoMode != null) // Only compare the video mode when there is a signal present on the input
            {
                hash = (hash*23) + HdmiInVideoMode.GetHashCode();
            }

            return hash;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            const string Null = "null";

            // The base text comes first; HdmiInVideoMode is printed even when no signal is
            // present.
            sb.Append(base.ToString());
            sb.Append("State: ").AppendLine(State.ToString());
            sb.Append("StreamAddress: ").AppendLine(StreamAddress != null ? StreamAddress : Null);
            sb.Append("HdmiInVideoPresent: ").AppendLine(HdmiInVideoPresent.ToString());

            sb.AppendLine("HdmiInVideoMode:");
            sb.AppendLine(HdmiInVideoMode != null ? HdmiInVideoMode.ToString() : Null);
            
            sb.Append("AnalogInAudioPresent: ").AppendLine(AnalogInAudioPresent.ToString());
            sb.Append("HdmiInAudioPresent: ").AppendLine(HdmiInAudioPresent.ToString());
            sb.Append("DelayedRecordingInProgress: ").AppendLine(DelayedRecordingInProgress.ToString());
            sb.Append("Result: ").AppendLine(Result.ToString());

            return sb.ToString();
        }
        #endregion

        #region Cloneable

        public override Object DeepClone()
        {
            return DeepClone(new EncoderInfoData());
        }

        protected EncoderInfoData DeepClone(EncoderInfoData obj)
        {
            if (obj == null)
            {
                return null;
            }

            // DeviceInfoData's overload fills the inherited fields before the encoder fields are
            // copied.
            base.DeepClone(obj); // Pass Result to DeepClone method.

            obj.State = State;
            obj.HdmiInVideoPresent = HdmiInVideoPresent;
            // The mode and Result are cloned rather than shared; Result must be non-null here.
            obj.HdmiInVideoMode = HdmiInVideoMode != null ? HdmiInVideoMode.DeepClone() as VideoMode : null;
            obj.AnalogInAudioPresent = AnalogInAudioPresent;
            obj.HdmiInAudioPresent = HdmiInAudioPresent;
            obj.StreamAddress = StreamAddress;
            obj.DelayedRecordingInProgress = DelayedRecordingInProgress;
            obj.Result = Result.DeepClone() as Result;
            return obj;
        }
        #endregion
    }
}
