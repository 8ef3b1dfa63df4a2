using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace SV2.Types
{
    /// <summary>
    /// Video encoder rate-control settings. MaxBitrate applies only when UseConstantBitrate is
    /// false.
    /// </summary>
    [DataContract]
    [Serializable]
    public class VideoRateControl : IEquatable<VideoRateControl>, IDeepCloneable
    {
        #region Construction
        public VideoRateControl()
        {
            // Data contract deserialization skips constructors, so these defaults apply only to
            // instances created in code.
            Mode = VideoEncodingMode.RateControlHighQuality;
            UseConstantBitrate = false;
            MaxBitrate = 22500;
            QPMin = 15;
            QPMax = 42;
        }
        #endregion //Construction

        #region Properties

        [DataMember]
        public VideoEncodingMode Mode { get; set; }

        [DataMember]
        public int QPMin { get; set; }

        [DataMember]
        public int QPMax { get; set; }

        [DataMember]
        public bool UseConstantBitrate { get; set; }

        [DataMember]
        public bool AllowFrameSkipping { get; set; }

        [DataMember]
        public int MaxBitrate { get; set; }
        #endregion //Properties

        #region Operators
        /// <summary>
        /// Equality operator
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>The <see cref="bool"/> equality result.</returns>
        public static bool operator ==(VideoRateControl left, VideoRateControl right)
        {
            if (ReferenceEquals(left, right))
            {
                return true;
            }

            // The casts to object make these null tests compare references instead of calling this
            // operator again.
            if ((object)left == null || (object)right == null)
            {
                return false;
            }

            return left.Equals(right);
        }

        /// <summary>
        /// Inequality operator
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>The <see cref="bool"/> equality result.</returns>
        public static bool operator !=(VideoRateControl left, VideoRateControl right)
        {
            return !(left == right);
        }

        #endregion //Operators

        #region Equality members

        /// <summary>
        /// Determines whether the specified <see cref="VideoRateControl" /> is equal to this instance.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="VideoRateControl" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as VideoRateControl);
        }

        /// <summary>
        /// Determines whether the specified <see cref="VideoRateControl" /> is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="VideoRateControl" /> to compare to this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="VideoRateControl" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(VideoRateControl other)
        {
            if ((object)other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Requires the exact runtime type, so a subclass instance never equals a base
            // instance.
            if (GetType() != other.GetType())
            {
                return false;
            }

            var result = ((Mode == other.Mode) &&
                (QPMin == other.QPMin) &&
                (QPMax == other.QPMax) &&
                (UseConstantBitrate == other.UseConstantBitrate) &&
                (AllowFrameSkipping == other.AllowFrameSkipping));
            // MaxBitrate counts only in variable-bitrate mode. Two constant-bitrate settings that
            // differ only in MaxBitrate are equal.
            if (result && (!UseConstantBitrate))
            {
                result = (MaxBitrate == other.MaxBitrate);
            }

            return result;
        }
        #endregion //Equality members

        #region Object overrides
        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            unchecked
            {
                var result = Mode.GetHashCode();
                result = ((result << 2) | (result >> 30)) + QPMin.GetHashCode();
                result = ((result << 2) | (result >> 30)) + QPMax.GetHashCode();
                result = ((result << 2) | (result >> 30)) + AllowFrameSkipping.GetHashCode();
                result = ((result << 2) | (result >> 30)) + UseConstantBitrate.GetHashCode();
                // Uses the same condition as Equals, so settings that Equals treats as equal also
                // hash alike.
                if (!UseConstantBitrate)
                {
                    result = ((result << 2) | (result >> 30)) + MaxBitrate.GetHashCode();
                }
                return result;
            }
        }

        /// <summary>
        /// Returns a string that represents this instance.
        /// </summary>
        /// <returns>
        /// A string that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // MaxBitrate is left out of the text in constant-bitrate mode, matching Equals.
            return string.Format(
                CultureInfo.InvariantCulture,
                "Rate control mode = {0}, QP min = {1}, QP max = {2}, {3}, {4}Allow frame skip = {5}",
                Mode, 
                QPMin, 
                QPMax, 
                UseConstantBitrate ? "CBR" : "VBR",
                UseConstantBitrate ? string.Empty : "Max bitrate = " + MaxBitrate.ToString(),
                AllowFrameSkipping);
        }
        #endregion //Object overrides

        #region ICloneable
        /// <summary>
        /// Creates a deep copy of this instance.
        /// </summary>
        /// <returns>A deep copy of this instance.</returns>
        public virtual object DeepClone()
        {
            // Copies MaxBitrate even in constant-bitrate mode, so switching the copy back to
            // variable bitrate keeps the old value.
            return new VideoRateControl()
            {
                Mode = this.Mode,
                QPMin = this.QPMin,
                QPMax = this.QPMax,
                UseConstantBitrate = this.UseConstantBitrate,
                AllowFrameSkipping = this.AllowFrameSkipping,
                MaxBitrate = this.MaxBitrate,
            };
        }
        #endregion
    }
}
