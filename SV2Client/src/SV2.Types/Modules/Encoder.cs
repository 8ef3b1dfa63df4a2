namespace SV2.Types
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Runtime.Serialization;
    /// <summary>
    /// Video settings of an encoder module.
    /// </summary>
    [Serializable]
    [DataContract]
    public class EncoderVideoSettings : IEquatable<EncoderVideoSettings>, IDeepCloneable
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="EncoderVideoSettings"/> class.
        /// </summary>
        public EncoderVideoSettings()
        {
            // Defaults describe a 1920x1080 High-profile stream at 15000 kb/s with an
            // IFrameInterval of 90. The frame size and pixel format set here only take part in
            // equality and hashing once UseFrameSize or UsePixelFormat is set.
            UseFrameSize = false;
            FrameSize = new Size() { Width = 1920, Height = 1080 };
            ScalingType = ScalingType.ScaleToFitAllContent;
            UsePixelFormat = false;
            this.PixelFormat = Types.PixelFormat.YUV420_8bits;
            TargetBitrate = 15000;
            Profile = VideoEncodingProfile.High;
            GOP = new GroupOfPictures() { IFrameInterval = 90, PFrameInterval = 1 };
            RateControl = new VideoRateControl();
            ForceCAVLC = false;
        }
        #endregion


        #region Properties
        /// <summary>
        /// Whether to apply a frame rate divider on the video.
        /// Only modes with a native frame rate equal to the module's frame rate divided by the frame rate divider value will be accepted.
        /// </summary>
        [DataMember]
        public int FrameRateDivider { get; set; } = 1;

        /// <summary>
        /// Whether to rescale the video to a different resolution.
        /// </summary>
        [DataMember]
        public bool UseFrameSize { get; set; }

        /// <summary>
        /// Size to use for the video.
        /// </summary>
        [DataMember]
        public Size FrameSize { get; set; }

        /// <summary>
        /// Type of scaling required for the video.
        /// </summary>
        [DataMember]
        public ScalingType ScalingType { get; set; }

        /// <summary>
        /// Type of pivot used by the scaling
        /// </summary>
        [DataMember]
        public Pivot Pivot { get; set; }

        /// <summary>
        /// Whether the source picture should be flipped horizontally or vertically.
        /// </summary>
        [DataMember]
        public Flip Flip { get; set; }

        /// <summary>
        /// Whether to use the pixel format property, to override the format enforced by the profile.
        /// If set to false, the encoder will use the normal format based on the profile. Otherwise, it will try to use the specified value.
        /// If the pixel format is not compatible with the profile, it will be ignored.
        /// </summary>
        [DataMember]
        public bool UsePixelFormat { get; set; }

        /// <summary>
        /// Pixel format of the encoded picture.
        /// </summary>
        [DataMember]
        public PixelFormat PixelFormat { get; set; }

        /// <summary>
        /// Whether to use lossless encoding or not.
        /// </summary>
        [DataMember]
        [Obsolete("Lossless encoding isn't supported. Property is ignored")]
        public bool UseLosslessEncoding { get; set; }
        /// <summary>
        /// Whether to force CAVLC instead of CABAC
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool ForceCAVLC { get; set; }

        /// <summary>
        /// Target bit rate in kilobits/sec.
        /// </summary>
        [DataMember]
        public int TargetBitrate { get; set; }

        /// <summary>
        /// Video encoding profile.
        /// </summary>
        [DataMember]
        public VideoEncodingProfile Profile { get; set; }

        /// <summary>
        /// Group Of pictures settings.
        /// </summary>
        [DataMember]
        public GroupOfPictures GOP { get; private set; }

        /// <summary>
        /// Video rate control settings
        /// </summary>
        [DataMember]
        public VideoRateControl RateControl { get; private set; }

        #endregion


        #region Operators

        /// <summary>
        /// Tests for equality between two objects.
        /// </summary>
        /// <param name="left">Left-hand side operand.</param>
        /// <param name="right">Right-hand side operand.</param>
        /// <returns>True if left is equal to right; false otherwise.</returns>
        public static bool operator ==(EncoderVideoSettings left, EncoderVideoSettings right)
        {
            // Two references to the same object, including two nulls, are equal. A single null is
            // unequal. Any other pair is compared by value through Equals.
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


        /// <summary>
        /// Tests for disequality between two objects.
        /// </summary>
        /// <param name="left">Left-hand side operand.</param>
        /// <param name="right">Right-hand side operand.</param>
        /// <returns>True if left is unequal to right; false otherwise.</returns>
        public static bool operator !=(EncoderVideoSettings left, EncoderVideoSettings right)
        {
            return !(left == right);
        }


        #endregion


        #region Methods

        /// <summary>
        /// Provides a list of pixel formats compatible with a given encoding profile.
        /// </summary>
        /// <param name="profile">Encoding profile</param>
        /// <returns>List of compatible pixel formats</returns>
        /// <remarks>Please refer to the following figure for the pixel format support for each encoding profile.
        /// <img src="PixelFormatSupport.png"/></remarks>
        public static PixelFormat[] GetSupportedPixelFormats(VideoEncodingProfile profile)
        {
            // A new array is built on every call, so callers may change the result without
            // affecting later calls. Baseline and Main allow only 8-bit 4:2:0, and each higher
            // profile widens the High list.
            switch (profile)
            {
                case VideoEncodingProfile.Baseline:
                case VideoEncodingProfile.Main:
                    return new PixelFormat[] { Types.PixelFormat.YUV420_8bits };
                case VideoEncodingProfile.High:
                    return new PixelFormat[] { Types.PixelFormat.YUV400_8bits, Types.PixelFormat.YUV420_8bits };
                case VideoEncodingProfile.High10:
                    return new PixelFormat[] { Types.PixelFormat.YUV400_8bits, Types.PixelFormat.YUV420_8bits, Types.PixelFormat.YUV400_10bits, Types.PixelFormat.YUV420_10bits };
                case VideoEncodingProfile.High422:
                    return new PixelFormat[] { Types.PixelFormat.YUV400_8bits, Types.PixelFormat.YUV420_8bits, Types.PixelFormat.YUV422_8bits, Types.PixelFormat.YUV400_10bits, Types.PixelFormat.YUV420_10bits };
                case VideoEncodingProfile.High444:
                    return new PixelFormat[] { Types.PixelFormat.YUV400_8bits, Types.PixelFormat.YUV420_8bits, Types.PixelFormat.YUV422_8bits, Types.PixelFormat.YUV444_8bits, Types.PixelFormat.YUV400_10bits, Types.PixelFormat.YUV420_10bits };
                case VideoEncodingProfile.Cavlc444Intra:
                    return new PixelFormat[] { Types.PixelFormat.YUV400_8bits, Types.PixelFormat.YUV420_8bits, Types.PixelFormat.YUV422_8bits, Types.PixelFormat.YUV444_8bits, Types.PixelFormat.YUV400_10bits, Types.PixelFormat.YUV420_10bits };
                // Unknown profiles yield an empty array rather than null, so callers can iterate
                // the result without a null check.
                default:
                    return new PixelFormat[0];
            }
        }


        #region Object overloads

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // A null argument or one of another type becomes null here and compares unequal.
            return Equals(obj as EncoderVideoSettings);
        }


        /// <inheritdoc />
        public bool Equals(EncoderVideoSettings other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The exact runtime type must match, so a derived settings object never equals a base
            // instance even when every field is the same.
            if (GetType() != other.GetType())
            {
                return false;
            }

            // UseLosslessEncoding is left out, in line with its obsolete, ignored status. GOP and
            // RateControl use ==, so their own types decide whether that compares by value or by
            // reference.
            var same = UseFrameSize == other.UseFrameSize
                && UsePixelFormat == other.UsePixelFormat
                && TargetBitrate == other.TargetBitrate
                && ForceCAVLC == other.ForceCAVLC
                && Profile == other.Profile
                && GOP == other.GOP
                && RateControl == other.RateControl
                && FrameRateDivider == other.FrameRateDivider;

            // Frame size, scaling, pivot and flip only matter while UseFrameSize is true, so two
            // objects whose unused frame sizes differ are still equal. The Use flags were already
            // found equal, so checking this side's flag is enough.
            if (same && UseFrameSize)
            {
                same = FrameSize == other.FrameSize;
                same = same && ScalingType == other.ScalingType;
                same = same && Pivot == other.Pivot;
                same = same && Flip == other.Flip;
            }

            // The pixel format is likewise ignored unless UsePixelFormat is set on both sides.
            if (same && UsePixelFormat)
            {
                same = PixelFormat == other.PixelFormat;
            }

            return same;
        }


        /// <inheritdoc />
        public override int GetHashCode()
        {
            // With unchecked, the shifts and additions wrap instead of throwing in a checked
            // build. Each step mixes the running value with a two-bit shift before adding the next
            // field.
            unchecked
            {
                var hash = UseFrameSize.GetHashCode();
                hash = ((hash << 2) | (hash >> 30)) + UsePixelFormat.GetHashCode();
                hash = ((hash << 2) | (hash >> 30)) + TargetBitrate.GetHashCode();
                hash = ((hash << 2) | (hash >> 30)) + ForceCAVLC.GetHashCode();
                hash = ((hash << 2) | (hash >> 30)) + Profile.GetHashCode();
                hash = ((hash << 2) | (hash >> 30)) + (GOP?.GetHashCode() ?? 0);
                hash = ((hash << 2) | (hash >> 30)) + (RateControl?.GetHashCode() ?? 0);
                hash = ((hash << 2) | (hash >> 30)) + FrameRateDivider.GetHashCode();

                // Fields are hashed under the same Use flags that Equals checks. Objects that
                // compare equal despite different unused values therefore still hash alike.
                if (UseFrameSize)
                {
                    hash = ((hash << 2) | (hash >> 30)) + (FrameSize?.GetHashCode() ?? 0);
                    hash = ((hash << 2) | (hash >> 30)) + ScalingType.GetHashCode();
                    hash = ((hash << 2) | (hash >> 30)) + Pivot.GetHashCode();
                    hash = ((hash << 2) | (hash >> 30)) + Flip.GetHashCode();
                }

                if (UsePixelFormat)
                {
                    hash = ((hash << 2) | (hash >> 30)) + PixelFormat.GetHashCode();
                }

                return hash;
            }
        }


        /// <inheritdoc />
        public override string ToString()
        {
            // Gated fields print n/a or "not specified" while their flag is off, mirroring what
            // Equals ignores. The invariant culture keeps the text independent of the machine
            // locale.
            return string.Format(
                CultureInfo.InvariantCulture,
                "Frame size = [{0}], Scaling = {1}, Pivot = {2}, Flip = {3}, Pixel Format = {4}, Target bitrate = {5}, Force CAVLC = {6}, kb/s, Profile = {7}, GOP = [{8}], Rate control = [{9}] Fps divider = {10}",
                UseFrameSize ? (FrameSize?.ToString() ?? "missing!") : "n/a",
                UseFrameSize ? $"{ScalingType}" : "n/a",
                UseFrameSize ? $"{Pivot}" : "n/a",
                UseFrameSize ? $"{Flip}" : "n/a",
                UsePixelFormat ? $"{PixelFormat}" : "not specified",
                TargetBitrate,
                ForceCAVLC,
                Profile,
                GOP?.ToString() ?? "Missing!",
                RateControl?.ToString() ?? "Missing!",
                FrameRateDivider);
        }

        #endregion


        #region IDeepCloneable Interface

        /// <summary>
        /// Gets a deep copy of the object.
        /// </summary>
        /// <returns>A deep copy of the object.</returns>
        public virtual object DeepClone()
        {
            // A fresh instance is filled through the protected overload. Subclasses can override
            // this to pass their own type, which Equals needs for a clone to compare equal.
            return DeepClone(new EncoderVideoSettings());
        }

        #endregion


        /// <summary>
        /// Restores the default frame rate divider before deserialization.
        /// </summary>
        /// <param name="context">Serialization context.</param>
        [OnDeserializing]
        public void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer runs neither constructors nor property initializers. Without
            // this reset, a payload lacking FrameRateDivider would leave it at 0 instead of 1.
            FrameRateDivider = 1;
        }


        /// <summary>
        /// Clones the settings and returns an independent copy.
        /// </summary>
        /// <param name="obj">Object into witch the cloned values are placed.</param>
        /// <returns>A deep copy of the settings.</returns>
        protected EncoderVideoSettings DeepClone(EncoderVideoSettings obj)
        {
            // A null target yields null rather than throwing.
            if (obj == null)
            {
                return null;
            }

            obj.UseFrameSize = UseFrameSize;
            // Reference members are cloned rather than shared, so changing the copy's frame size,
            // GOP or rate control leaves this instance untouched. A null member stays null.
            obj.FrameSize = FrameSize?.DeepClone() as Size;
            obj.ScalingType = ScalingType;
            obj.Pivot = Pivot;
            obj.Flip = Flip;
            obj.UsePixelFormat = UsePixelFormat;
            obj.ForceCAVLC = ForceCAVLC;
            obj.PixelFormat = PixelFormat;
            obj.TargetBitrate = TargetBitrate;
            obj.Profile = Profile;
            obj.GOP = GOP?.DeepClone() as GroupOfPictures;
            obj.RateControl = RateControl?.DeepClone() as VideoRateControl;
            obj.FrameRateDivider = FrameRateDivider;

            return obj;
        }

        #endregion
    }
}
