namespace SV2.Types
{
    using System;
    using System.Globalization;
    using System.Runtime.Serialization;

    //-------------------------------------------------------------------
    /// <summary>
    /// Specifies audio/video content types in encoder's input stream, if any,
    /// as well as encoding parameters for both audio and video. It identifies 
    /// X number of encoders and outputs the encoded Y number of media(s) 
    /// to the specified (by connector module) streamer(s) and or file
    /// recorders.
    /// </summary>
    [System.Serializable]
    [DataContract]
    public class EncoderSettings : IEquatable<EncoderSettings>, IDeepCloneable
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public EncoderSettings()
            : base()
        {
            // Video and Audio are non-null only when built through this constructor. DataContract
            // deserialization skips it, so the ?. guards in ToString, GetHashCode and DeepClone
            // cover payloads without these members.
            this.ContentTypesUsed = AVCombination.AudioAndVideo;
            this.Video = new EncoderVideoSettings();
            this.Audio = new EncoderAudioSettings();
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// Value indicating which, if any, of the media streams present in the
        /// encoder's input stream should actually be encoded in the output stream.
        /// </summary>
        [DataMember(IsRequired = false)]
        public AVCombination ContentTypesUsed { get; set; }

        /// <summary>
        /// Gets or sets the video settings for this encoding channel.
        /// </summary>
        [DataMember(IsRequired = false)]
        public EncoderVideoSettings Video { get; set; }

        /// <summary>
        /// Gets or sets the audio settings.
        /// </summary>
        [DataMember(IsRequired = false)]
        public EncoderAudioSettings Audio { get; set; }

        //==================================================================
        /// <summary>
        /// Determines whether a specified instance of System.Object is equal 
        /// to the current System.Object.
        /// </summary>
        /// <param name="left"> The left instance to compare.</param>
        /// <param name="right">The right instance to compare.</param>
        /// <returns></returns>
        public static bool operator ==(EncoderSettings left, EncoderSettings right)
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
        public static bool operator !=(EncoderSettings left, EncoderSettings right)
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
            return this.Equals(obj as EncoderSettings);
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// Determines whether a specified instance of EncoderSettings is
        /// equal to the current EncoderSettings.
        /// </summary>
        /// <param name="other"> The EncoderSettings to compare.</param>
        /// <returns></returns>
        public bool Equals(EncoderSettings other)
        {
            if (other == null)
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

            // Audio compares through EncoderAudioSettings' overloaded ==, which checks values and
            // treats two nulls as equal.
            return this.ContentTypesUsed == other.ContentTypesUsed
                && this.Video == other.Video
                && this.Audio == other.Audio;
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            int hash = this.ContentTypesUsed.GetHashCode();
            hash = ((hash << 2) | (hash >> 30)) + this.Video?.GetHashCode() ?? 0;
            hash = ((hash << 2) | (hash >> 30)) + this.Audio?.GetHashCode() ?? 0;
    
            return hash;
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// Returns a System.String that represents the current System.Object.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // "missing!" marks a null Video or Audio.
            return string.Format(
                CultureInfo.InvariantCulture,
                "Encoding {0}, Video settings: [{1}] Audio settings: [{2}]",
                this.ContentTypesUsed,
                this.Video?.ToString() ?? "missing!",
                this.Audio?.ToString() ?? "missing!");
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns></returns>
        public virtual object DeepClone()
        {
            return this.DeepClone(new EncoderSettings());
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// Copies all properties of current instance to the specified object.
        /// </summary>
        /// <returns>The copy if the operation succeeds, otherwise null.</returns>        
        protected EncoderSettings DeepClone(EncoderSettings obj)
        {
            if (obj == null)
            {
                return null;
            }

            obj.ContentTypesUsed = this.ContentTypesUsed;
            // The nested settings are cloned rather than shared, so editing the copy leaves this
            // instance untouched. A null member stays null.
            obj.Video = this.Video?.DeepClone() as EncoderVideoSettings;
            obj.Audio = this.Audio?.DeepClone() as EncoderAudioSettings;

            return obj;
        }
    }
}
