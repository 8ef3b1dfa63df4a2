namespace SV2.Types
{
    using System;
    using System.Globalization;
    using System.Runtime.Serialization;

    //-------------------------------------------------------------------
    /// <summary>
    /// Contains audio encoding parameters.
    /// </summary>    
    [System.Serializable]
    [DataContract]
    public class EncoderAudioSettings : IEquatable<EncoderAudioSettings>,
        IDeepCloneable
    {
        //-------------------------------------------------------------------
        public EncoderAudioSettings()
            : base()
        {
            // The unit is kbit/s. EnforceConstraints may move this value, for example down to 48
            // for LC at 8000 Hz mono.
            this.Bitrate = 128; // Kbps
            // LC covers the widest sampling range, 8000–128000 Hz, and is the profile
            // EnforceConstraints falls back to.
            this.Profile = AACProfile.LC;
            this.QualityLevel = AACQualityLevel.Level2;
            this.StreamFormat = AACStreamFormat.ADTS;
            this.UseTemporalNoiseShaping = true;
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// Gets or sets the bitrate of the compressed audio stream.
        /// </summary>
        [DataMember(IsRequired = false)]
        public int Bitrate { get; set; }

        //-------------------------------------------------------------------
        /// <summary>
        /// Gets or sets the profile of the compressed audio stream.
        /// </summary>
        [DataMember(IsRequired = false)]
        public AACProfile Profile { get; set; }

        //-------------------------------------------------------------------
        /// <summary>
        /// Gets or sets the stream format of the compressed audio stream.
        /// </summary>
        [DataMember(IsRequired = false)]
        public AACStreamFormat StreamFormat { get; set; }

        //-------------------------------------------------------------------
        /// <summary>
        /// Gets or sets the quality level of the compressed audio stream.
        /// <remarks>
        /// Supported with ASF on;y.
        /// </remarks>
        /// </summary>
        [DataMember(IsRequired = false)]
        public AACQualityLevel QualityLevel { get; set; }

        //-------------------------------------------------------------------
        /// <summary>
        /// Gets or sets value indicating whether or not the temporal noise
        /// shaping is used during compression.
        /// <remarks>
        /// Makes no difference with AAC HEv1 and AAC HEv2 encoding profiles.
        /// </remarks>
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool UseTemporalNoiseShaping { get; set; }

        //==================================================================
        /// <summary>
        /// Determines whether a specified instance of System.Object is equal 
        /// to the current System.Object.
        /// </summary>
        /// <param name="left"> The left instance to compare.</param>
        /// <param name="right">The right instance to compare.</param>
        /// <returns></returns>
        public static bool operator ==(EncoderAudioSettings left, EncoderAudioSettings right)
        {
            // Reference checks first keep the operator from recursing. Two nulls are equal and one
            // null is not.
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

        //------------------------------------------------------------------
        /// <summary>
        /// Determines whether the specified instances are not equal.
        /// </summary>
        /// <param name="left"> The left instance to compare.</param>
        /// <param name="right">The right instance to compare.</param>
        /// <returns></returns>
        public static bool operator !=(EncoderAudioSettings left, EncoderAudioSettings right)
        {
            return !(left == right);
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// Determines whether a specified instance of System.Object is
        /// equal to the current System.Object.
        /// </summary>
        /// <param name="obj"> The System.Object to compare.</param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as EncoderAudioSettings);
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// Determines whether a specified instance of EncoderAudioSettings is
        /// equal to the current EncoderAudioSettings.
        /// </summary>
        /// <param name="other"> The EncoderAudioSettings to compare.</param>
        /// <returns></returns>
        public bool Equals(EncoderAudioSettings other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;

            }

            // An exact type match keeps comparisons with subclasses symmetric.
            if (this.GetType() != other.GetType())
            {
                return false;
            }

            // All five fields take part, the same set mixed into GetHashCode.
            return (this.Bitrate == other.Bitrate)
                && (this.Profile == other.Profile)
                && (this.QualityLevel == other.QualityLevel)
                && (this.StreamFormat == other.StreamFormat)
                && (this.UseTemporalNoiseShaping == other.UseTemporalNoiseShaping);
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Fields are folded in a fixed order, Bitrate first. Each step shifts by two bits and
            // ORs before adding the next field.
            int hash = this.Bitrate.GetHashCode();
            hash = ((hash << 2) | (hash >> 30)) + this.Profile.GetHashCode();
            hash = ((hash << 2) | (hash >> 30)) + this.QualityLevel.GetHashCode();
            hash = ((hash << 2) | (hash >> 30)) + this.StreamFormat.GetHashCode();
            hash = ((hash << 2) | (hash >> 30)) + this.UseTemporalNoiseShaping.GetHashCode();

            return hash;
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// Returns a System.String that represents the current System.Object.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return string.Format(
                CultureInfo.InvariantCulture,
                "Bitrate = [{0}], Profile = {1}, Quality level = {2}, Stream format = {3}, UseTNS = {4}",
                this.Bitrate,
                this.Profile,
                this.QualityLevel,
                this.StreamFormat,
                this.UseTemporalNoiseShaping);
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns></returns>
        public virtual object DeepClone()
        {
            return this.DeepClone(new EncoderAudioSettings());
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// Copies all properties of current instance to the specified object.
        /// </summary>
        /// <returns>The copy if the operation succeeds, otherwise null.</returns>        
        protected EncoderAudioSettings DeepClone(EncoderAudioSettings obj)
        {
            if (obj == null)
            {
                return null;
            }

            // All members are value types, so copying the fields gives a fully independent clone.
            // A new member must be added here and in Equals and GetHashCode.
            obj.Bitrate = this.Bitrate;
            obj.Profile = this.Profile;
            obj.QualityLevel = this.QualityLevel;
            obj.StreamFormat = this.StreamFormat;
            obj.UseTemporalNoiseShaping = this.UseTemporalNoiseShaping;

            return obj;
        }
    }
}
