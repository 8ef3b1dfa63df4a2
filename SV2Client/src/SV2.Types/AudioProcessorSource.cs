namespace SV2.Types
{
    using System;
    using System.Globalization;
    using System.Runtime.Serialization;

    //-------------------------------------------------------------------
    /// <summary>
    /// Describes architecture for an audio processing module. It identifies
    /// X number of audio processor(s), N number of audio streams to process,
    /// and outputs X number of streams of the audio in 16-bit PCM
    /// format to the connector module. It can transform PCM-16 to 
    /// PCM-16, 24-bit Intel intB, Dolby Digital or Dolby Digital+ audio to 
    /// PCM-16 or 24-bit Intel intB.
    /// </summary>
    [System.Serializable]
    [DataContract]
    public class AudioProcessorSource :
        ModuleBase<AudioProcessorSourceSettings>, IInModule, IOutModule, IEquatable<AudioProcessorSource>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public AudioProcessorSource()
            : base()
        {
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// Gets or sets source of this object's input stream.
        /// </summary>        
        [DataMember(IsRequired = false)]
        public IModule In { get; set; }

        //-------------------------------------------------------------------
        /// <summary>
        /// Gets or sets destination for this object output stream.
        /// </summary>        
        [DataMember(IsRequired = false)]
        public IModule Out { get; set; }

        //==================================================================
        /// <summary>
        /// Determines whether a specified instance of System.Object is equal 
        /// to the current System.Object.
        /// </summary>
        /// <param name="left"> The left instance to compare.</param>
        /// <param name="right">The right instance to compare.</param>
        /// <returns></returns>
        public static bool operator ==(
            AudioProcessorSource left, AudioProcessorSource right)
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
        public static bool operator !=(
            AudioProcessorSource left, AudioProcessorSource right)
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
            return this.Equals(obj as AudioProcessorSource);
        }

        //------------------------------------------------------------------
        /// <summary>
        /// Determines whether a specified instance of AudioProcessorSource is 
        /// equal to the current AudioProcessorSource.
        /// </summary>
        /// <param name="other"> The AudioProcessorSource to compare.</param>
        /// <returns></returns>
        public override bool Equals(IModule other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // An exact runtime type match keeps equality symmetric with subclasses.
            if (this.GetType() != other.GetType())
            {
                return false;
            }

            return this.Equals(other as AudioProcessorSource);
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// Determines whether a specified instance of AudioProcessorSource is
        /// equal to the current AudioProcessorSource.
        /// </summary>
        /// <param name="other"> The AudioProcessorSource to compare.</param>
        /// <returns></returns>
        public bool Equals(AudioProcessorSource other)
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

            // In and Out take no part in equality. Only base state and exact type decide it.
            return base.Equals(other);
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // This defers to the base hash, matching Equals, which also uses only base state.
            return base.GetHashCode();
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// Returns a System.String that represents the current System.Object.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Links are printed by ModuleID, with "None" when unset.
            return base.ToString()
                + string.Format(
                    CultureInfo.InvariantCulture,
                    ", Input = {0}, Output = {1}",
                    this.In?.ModuleID.ToString() ?? "None",
                    this.Out?.ModuleID.ToString() ?? "None");
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns></returns>
        public override object DeepClone()
        {
            return this.DeepClone(new AudioProcessorSource());
        }

        public override bool CanConnect(
            ModuleEndpoint endPoint, Type moduleType)
        {
            switch (endPoint)
            {
                case ModuleEndpoint.In:
                    // Types are matched exactly. AudioCapture lists this class on its Out side, so
                    // both ends must stay in step.
                    return moduleType == typeof(AudioCapture)
                        || moduleType == typeof(AnalogAudioCapture)
                        || moduleType == typeof(MicrophoneCapture);

                case ModuleEndpoint.Out:
                    // Output goes only to AVProcessor. Encoder takes its input from AVProcessor,
                    // not from this class directly.
                    return moduleType == typeof(AVProcessor);                        

                case ModuleEndpoint.None:
                default:
                    // None and any unlisted endpoint value never connect.
                    return false;
            }
        }
    }
}
