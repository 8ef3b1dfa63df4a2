namespace SV2.Types
{
    using System;
    using System.Globalization;
    using System.Runtime.Serialization;
    using ServiceStack;

    //-------------------------------------------------------------------
    /// <summary>
    /// Contains audio encoding parameters.
    /// </summary>    
    [System.Serializable]
    [DataContract, Api(Description = "Audio detailed parameters.")]
    public class AudioParameters : IEquatable<AudioParameters>, IDeepCloneable
    {
        //-------------------------------------------------------------------
        /// <summary>
        /// Gets or sets sampling rate for the decoded audio.
        /// </summary>
        [DataMember(IsRequired = false)]
        [ApiMember(
            Name = "SamplingRate",
            Description = "Audio sampling rate, in Hz.")]
        public int SamplingRate { get; set; }

        //-------------------------------------------------------------------
        /// <summary>
        /// Gets or sets sampling size for the decoded audio.
        /// </summary>
        [DataMember(IsRequired = false)]
        [ApiMember(
            Name = "SampleSize",
            Description = "Audio sampling size, in bits, of each sample.")]
        public int SampleSize { get; set; }

        //-------------------------------------------------------------------
        /// <summary>
        /// Gets or sets number of audio channels.
        /// </summary>
        [DataMember(IsRequired = false)]
        [ApiMember(
            Name = "ChannelCount",
            Description = "Number of audio channels.")]
        public int ChannelCount { get; set; }

        //-------------------------------------------------------------------
        /// <summary>
        /// Gets or sets value indicating whether or not the audio data is
        /// in PCM format.
        /// </summary>
        [DataMember(IsRequired = false)]
        [ApiMember(
            Name = "IsPCM",
            Description = "Value indicating whether data is in PCM (Pulse-Coded Modulation) format.")]
        public bool IsPCM { get; set; }

        //==================================================================
        /// <summary>
        /// Determines whether a specified instance of System.Object is equal 
        /// to the current System.Object.
        /// </summary>
        /// <param name="left"> The left instance to compare.</param>
        /// <param name="right">The right instance to compare.</param>
        /// <returns></returns>
        public static bool operator ==(AudioParameters left, AudioParameters right)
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
        public static bool operator !=(AudioParameters left, AudioParameters right)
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
            // A null argument or one of another type becomes null through the cast and compares
            // unequal.
            return this.Equals(obj as AudioParameters);
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// Determines whether a specified instance of AudioParameters is
        /// equal to the current AudioParameters.
        /// </summary>
        /// <param name="other"> The AudioParameters to compare.</param>
        /// <returns></returns>
        public bool Equals(AudioParameters other)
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

            // All four fields take part, the same set mixed into GetHashCode.
            return (this.SamplingRate == other.SamplingRate)
                && (this.SampleSize == other.SampleSize)
                && (this.ChannelCount == other.ChannelCount)
                && (this.IsPCM == other.IsPCM);
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Fields are folded in a fixed order, with a two-bit shift-and-OR before each add.
            // Reordering changes hash values but not equality.
            int hash =  this.SamplingRate.GetHashCode();
            hash = ((hash << 2) | (hash >> 30)) + this.SampleSize.GetHashCode();
            hash = ((hash << 2) | (hash >> 30)) + this.ChannelCount.GetHashCode();
            hash = ((hash << 2) | (hash >> 30)) + this.IsPCM.GetHashCode();

            return hash;
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// Returns a System.String that represents the current System.Object.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Units are fixed: SamplingRate in Hz and SampleSize in bits.
            return string.Format(
                CultureInfo.InvariantCulture,
                "Sampling Rate = {0} Hz, Sample size = {1} bits, {2} Channels, IsPCM = {3}",
                this.SamplingRate,
                this.SampleSize,
                this.ChannelCount,
                this.IsPCM);
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns></returns>
        public virtual object DeepClone()
        {
            // Every member is a value type, so copying the four fields gives an independent copy.
            // A new member must be added here and in Equals and GetHashCode.
            return new AudioParameters()
            {
                SamplingRate = this.SamplingRate,
                SampleSize = this.SampleSize,
                ChannelCount = this.ChannelCount,
                IsPCM = this.IsPCM
            };
        }
    };
}
