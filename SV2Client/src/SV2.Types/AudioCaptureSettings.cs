namespace SV2.Types
{
    using System;
    using System.Globalization;
    using System.Runtime.Serialization;

    //-------------------------------------------------------------------
    /// <summary>
    /// Describes architecture for an audio capture and processing module. Identifies
    /// X number of audio capture sources that Y number of audio processor(s)
    /// process, and output X number of streams of the encoded audio in the
    /// specified audio format. The audio can be streamed or recorded in
    /// a file.
    /// </summary>
    [System.Serializable]
    [DataContract]
    public class AudioCaptureSettings : IEquatable<AudioCaptureSettings>, IDeepCloneable
    {

        //-------------------------------------------------------------------
        /// <summary>
        /// Constructor
        /// </summary>
        public AudioCaptureSettings()
            : base()
        {           
            // These defaults apply only to instances built in code. DataContract deserialization
            // skips the constructor, so members absent from the payload keep their type defaults.
            this.UserAction = SV2.Types.UserAction.Stop;
            this.ActionButtonID = SV2.Types.ActionButtonID.Invalid;
            this.ExpectedAudioSamplingFormat = SV2.Types.AudioSamplingFormat.SampleAt16BitStereo44100Hz;
            this.FailSafeAudioEnabled = false;
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// Gets or sets a value indicating how the audio user action should 
        /// be applied acros all capturing sources
        /// </summary>
        [DataMember(IsRequired = false)]
        public UserAction UserAction { get; set; }

        //-------------------------------------------------------------------
        /// <summary>
        /// Gets or sets a value indicating which specifies the optional action
        /// button for this video capture and processing channel.
        /// </summary>
        [DataMember(IsRequired = false)]
        public ActionButtonID ActionButtonID { get; set; }

        //-------------------------------------------------------------------
        /// <summary>
        /// Gets or sets value specifying whether the decoder should track
        /// audio sampling format across all decoding channels and automatically
        /// generate an event once the common sampling format is detected,
        /// or specify a target sampling format and raise the event once
        /// that target sampling rate is detected.
        /// <remarks>
        /// Intended for RTSP only.
        /// </remarks>
        /// </summary>
        [DataMember(IsRequired = false)]
        public AudioSamplingFormat ExpectedAudioSamplingFormat { get; set; }

        //-------------------------------------------------------------------
        /// <summary>
        /// Gets or sets value indicating whether the silent failover audio stream
        /// will be generated when video feed disappears.
        /// <remarks>
        /// Intended for RTSP only.
        /// </remarks>
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool FailSafeAudioEnabled { get; set; }
 
        //==================================================================
        /// <summary>
        /// Determines whether a specified instance of System.Object is equal 
        /// to the current System.Object.
        /// </summary>
        /// <param name="left"> The left instance to compare.</param>
        /// <param name="right">The right instance to compare.</param>
        /// <returns></returns>
        public static bool operator ==(AudioCaptureSettings left, AudioCaptureSettings right)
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

        //------------------------------------------------------------------
        /// <summary>
        /// Determines whether the specified instances are not equal.
        /// </summary>
        /// <param name="left"> The left instance to compare.</param>
        /// <param name="right">The right instance to compare.</param>
        /// <returns></returns>
        public static bool operator !=(AudioCaptureSettings left, AudioCaptureSettings right)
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
            return this.Equals(obj as AudioCaptureSettings);
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// Determines whether a specified instance of AudioCaptureSettings is
        /// equal to the current AudioCaptureSettings.
        /// </summary>
        /// <param name="other"> The AudioCaptureSettings to compare.</param>
        /// <returns></returns>
        public bool Equals(AudioCaptureSettings other)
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

            // These three fields always take part in equality.
            bool equal = this.UserAction == other.UserAction
                && this.ActionButtonID == other.ActionButtonID
                && (FailSafeAudioEnabled == other.FailSafeAudioEnabled);

            // ExpectedAudioSamplingFormat counts only when FailSafeAudioEnabled is true. With
            // failsafe off, two settings that differ only in sampling format compare equal.
            if (equal && this.FailSafeAudioEnabled)
            {
                equal = this.ExpectedAudioSamplingFormat == other.ExpectedAudioSamplingFormat;
            }

            return equal;
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {        
            // Each step shifts the running value left two bits, ORs in the value shifted right by
            // 30, then adds the next field. Field order therefore changes the hash.
            int hash =  this.UserAction.GetHashCode();
            hash = ((hash << 2) | (hash >> 30)) + this.ActionButtonID.GetHashCode();
            hash = ((hash << 2) | (hash >> 30)) + this.FailSafeAudioEnabled.GetHashCode();
            // The sampling format joins the hash under the same condition as in Equals. Instances
            // that compare equal with failsafe off therefore still hash alike.
            hash = this.FailSafeAudioEnabled ?
                ((hash << 2) | (hash >> 30)) + this.ExpectedAudioSamplingFormat.GetHashCode() :
                ((hash << 2) | (hash >> 30));

            return hash;
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// Returns a System.String that represents the current System.Object.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The sampling format is printed even when failsafe is off and Equals ignores it.
            return string.Format(
                CultureInfo.InvariantCulture,
                "User action = {0}, ActionButton = {1}, Matching audio sampling rate to capture {2} Failsafe audio = {3}",
                this.UserAction,
                this.ActionButtonID,
                this.ExpectedAudioSamplingFormat,
                this.FailSafeAudioEnabled);
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns></returns>
        public virtual object DeepClone()
        {
            return this.DeepClone(new AudioCaptureSettings());
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// Copies all properties of current instance to the specified object.
        /// </summary>
        /// <returns>The copy if the operation succeeds, otherwise null.</returns>        
        protected AudioCaptureSettings DeepClone(AudioCaptureSettings obj)
        {
            if (obj == null)
            {
                return null;
            }

            // All four fields are copied whatever FailSafeAudioEnabled holds. The clone keeps a
            // sampling format that equality may ignore.
            obj.UserAction = this.UserAction;
            obj.ActionButtonID = this.ActionButtonID;
            obj.ExpectedAudioSamplingFormat =
                this.ExpectedAudioSamplingFormat;
            obj.FailSafeAudioEnabled =
                this.FailSafeAudioEnabled;

            return obj;
        }
    }
}
