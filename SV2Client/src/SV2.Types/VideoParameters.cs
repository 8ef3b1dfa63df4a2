namespace SV2.Types
{
    using ServiceStack;
    using System;
    using System.Globalization;
    using System.Runtime.Serialization;

    /// <summary>The detailed video parameters.</summary>
    [Serializable]
    [DataContract]
    [Api("Video detailed parameters.")]
    public class VideoParameters : IEquatable<VideoParameters>, IDeepCloneable
    {
        #region DataMembers.
        /// <summary>Gets or sets the video mode.</summary>
        /// <value>The <see cref="VideoMode"/>.</value>
        [DataMember]
        [ApiMember(Name = "Mode", Description="Video mode.")]
        public VideoMode Mode { get; set; }

        /// <summary>Gets or sets the pixel clock in KHz.</summary>
        /// <value>The pixel clock in KHz.</value>
        [DataMember]
        [ApiMember(Name = "PixelClock", Description="Pixel clock (in kHz).")]
        public int PixelClock { get; set; }

        /// <summary>Gets or sets the horizontal front porch in pixels.</summary>
        /// <value>The horizontal front porch in pixels.</value>
        [DataMember]
        [ApiMember(Name = "HorizontalFrontPorch", Description="Horizontal front porch (in pixels).")]
        public int HorizontalFrontPorch { get; set; }

        /// <summary>Gets or sets the horizontal back porch in pixels.</summary>
        /// <value>The horizontal back porch in pixels.</value>
        [DataMember]
        [ApiMember(Name = "HorizontalBackPorch", Description="Horizontal back porch (in pixels).")]
        public int HorizontalBackPorch { get; set; }

        /// <summary>Gets or sets the horizontal sync. in pixels.</summary>
        /// <value>The horizontal sync. in pixels.</value>
        [DataMember]
        [ApiMember(Name = "HorizontalSync", Description="Horizontal sync (in pixels).")]
        public int HorizontalSync { get; set; }

        /// <summary>Gets or sets the vertical front porch in lines.</summary>
        /// <value>The vertical front porch in lines.</value>
        [DataMember]
        [ApiMember(Name = "VerticalFrontPorch", Description="Vertical front porch (in lines).")]
        public int VerticalFrontPorch { get; set; }

        /// <summary>Gets or sets the vertical back porch in lines.</summary>
        /// <value>The vertical back porch in lines.</value>
        [DataMember]
        [ApiMember(Name = "VerticalBackPorch", Description="Vertical back porch (in lines).")]
        public int VerticalBackPorch { get; set; }

        /// <summary>Gets or sets the vertical sync. in lines.</summary>
        /// <value>The vertical sync. in lines.</value>
        [DataMember]
        [ApiMember(Name = "VerticalSync", Description="Vertical sync (in lines).")]
        public int VerticalSync { get; set; }

        /// <summary>Gets or sets the horizontal sync polarity.</summary>
        /// <value><code>true</code> for positive <code>false</code> for negative.</value>
        [DataMember(IsRequired = false)]
        [ApiMember(Name = "HorizontalSyncPolarity", Description = "Boolean value indicating whether or not the horizontal sync polarity is positive.")]
        public bool HorizontalSyncPolarity { get; set; }

        /// <summary>Gets or sets the vertical sync polarity.</summary>
        /// <value><code>true</code> for positive <code>false</code> for negative.</value>
        [DataMember(IsRequired = false)]
        [ApiMember(Name = "VerticalSyncPolarity", Description = "Boolean value indicating whether or not the vertical sync polarity is positive.")]
        public bool VerticalSyncPolarity { get; set; }
        #endregion

        #region Operators
        /// <summary>Equality operator.</summary>
        /// <param name="left">The first <see cref="VideoParameters"/> instance.</param>
        /// <param name="right">The second <see cref="VideoParameters"/> instance.</param>
        /// <returns><code>true</code> if both instances are equal, <code>false</code> otherwise.</returns>
        public static bool operator ==(VideoParameters left, VideoParameters right)
        {
            // This also covers both operands being null. The casts to object keep the null test
            // from calling this operator again.
            if (ReferenceEquals(left, right))
            {
                return true;
            }
            if ((object)left == null || (object)right == null)
            {
                return false;
            }
            return left.Equals(right);
        }

        /// <summary>Inequality operator.</summary>
        /// <param name="left">The first <see cref="VideoParameters"/> instance.</param>
        /// <param name="right">The second <see cref="VideoParameters"/> instance.</param>
        /// <returns><code>true</code> if both instances are different, <code>false</code> otherwise.</returns>
        public static bool operator !=(VideoParameters left, VideoParameters right)
        {
            return !(left == right);
        }
        #endregion        

        #region Override
        /// <summary>Compares to another object.</summary>
        /// <param name="obj">A System.Object that is to be compared with this instance.</param>
        /// <returns><code>true</code> if obj is a <see cref="VideoParameters"/> and has the same value as this instance, <code>false</code> otherwise.</returns>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as VideoParameters);
        }

        /// <summary>Compares to another <see cref="VideoParameters"/> instance.</summary>
        /// <param name="other">The <see cref="VideoParameters"/> to compare with.</param>
        /// <returns><code>true</code> if other is a <see cref="VideoParameters"/> and has the same value as this instance, <code>false</code> otherwise.</returns>
        public bool Equals(VideoParameters other)
        {
            if ((object)other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // The exact type must match, so a derived instance is never equal to a base instance.
            if (this.GetType() != other.GetType())
            {
                return false;
            }
            // Mode is compared with ==, so two null modes count as equal. The polarity flags count
            // too, so timings that differ only in sync polarity are not equal.
            return
                Mode == other.Mode &&
                PixelClock == other.PixelClock &&
                HorizontalFrontPorch == other.HorizontalFrontPorch &&
                HorizontalBackPorch == other.HorizontalBackPorch &&
                HorizontalSync == other.HorizontalSync &&
                VerticalFrontPorch == other.VerticalFrontPorch &&
                VerticalBackPorch == other.VerticalBackPorch &&
                VerticalSync == other.VerticalSync &&
                HorizontalSyncPolarity == other.HorizontalSyncPolarity &&
                VerticalSyncPolarity == other.VerticalSyncPolarity;
        }

        /// <summary>Returns the hashcode for this instance.</summary>
        /// <returns>The hashcode for this instance.</returns>
        public override int GetHashCode()
        { 
            // The shifts and additions may overflow, and unchecked lets them wrap instead of
            // throwing. Each step shifts the running hash left two bits and ORs in its top bits
            // before adding the next field. An int field hashes to its own value and a bool to 1
            // or 0. Example: with a null mode, the hash starts at 0. A pixel clock of 5 makes it
            // 5, then a front porch of 3 makes it (5 << 2) + 3 = 23.
            unchecked
            {
                // There is no constructor, so Mode starts as null until it is set, and a null mode
                // adds 0 here.
                var hash = Mode?.GetHashCode() ?? 0;
                hash = ((hash << 2) | (hash >> 30)) + PixelClock.GetHashCode();
                hash = ((hash << 2) | (hash >> 30)) + HorizontalFrontPorch.GetHashCode();
                hash = ((hash << 2) | (hash >> 30)) + HorizontalBackPorch.GetHashCode();
                hash = ((hash << 2) | (hash >> 30)) + HorizontalSync.GetHashCode();
                hash = ((hash << 2) | (hash >> 30)) + VerticalFrontPorch.GetHashCode();
                hash = ((hash << 2) | (hash >> 30)) + VerticalBackPorch.GetHashCode();
                hash = ((hash << 2) | (hash >> 30)) + VerticalSync.GetHashCode();
                hash = ((hash << 2) | (hash >> 30)) + HorizontalSyncPolarity.GetHashCode();
                hash = ((hash << 2) | (hash >> 30)) + VerticalSyncPolarity.GetHashCode();
                return hash;
            }
        }

        /// <summary>Returns a string that represents the current object.</summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            string format = "Mode = {0}, PixelClock = {1}, Horizontal front porch = {2}, Horizontal back porch = {3}, Horizontal sync = {4}, Vertical front porch = {5}, Vertical back porch = {6}, Vertical sync = {7}, Horizontal Sync Polarity = {8}, Vertical Sync Polarity = {9}";
            // InvariantCulture keeps the numbers free of culture-specific digit grouping. A null
            // mode prints as "missing!" instead of an empty slot, and each polarity prints as a
            // word.
            return string.Format(
                CultureInfo.InvariantCulture,
                format,
                Mode?.ToString() ?? "missing!",
                PixelClock,
                HorizontalFrontPorch,
                HorizontalBackPorch,
                HorizontalSync,
                VerticalFrontPorch,
                VerticalBackPorch,
                VerticalSync,
                HorizontalSyncPolarity ? "positive" : "negative",
                VerticalSyncPolarity ? "positive" : "negative");
        }
        #endregion

        #region IDeepCloneable
        /// <summary>Deep clone the current instance</summary>
        /// <returns>Cloned instance of the current object</returns>
        public virtual object DeepClone()
        {
            // Mode is cloned through its own DeepClone, and a null mode stays null. The rest are
            // value types, so plain assignment copies them.
            return new VideoParameters() 
            {
                Mode = this.Mode?.DeepClone() as VideoMode,
                PixelClock = this.PixelClock,
                HorizontalFrontPorch = this.HorizontalFrontPorch,
                HorizontalBackPorch = this.HorizontalBackPorch,
                HorizontalSync = this.HorizontalSync,
                VerticalFrontPorch = this.VerticalFrontPorch,
                VerticalBackPorch = this.VerticalBackPorch,
                VerticalSync = this.VerticalSync,
                HorizontalSyncPolarity = this.HorizontalSyncPolarity,
                VerticalSyncPolarity = this.VerticalSyncPolarity
            };
        }
        #endregion
    }
}
