namespace SV2.Types
{
    using System;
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
    public class AudioProcessorSourceSettings :
        IEquatable<AudioProcessorSourceSettings>, IDeepCloneable
    {
        //-------------------------------------------------------------------
        /// <summary>
        /// Constructor
        /// </summary>
        public AudioProcessorSourceSettings()
            : base()
        {
        }

        //==================================================================
        /// <summary>
        /// Determines whether a specified instance of System.Object is equal 
        /// to the current System.Object.
        /// </summary>
        /// <param name="left"> The left instance to compare.</param>
        /// <param name="right">The right instance to compare.</param>
        /// <returns></returns>
        public static bool operator ==(
            AudioProcessorSourceSettings left, AudioProcessorSourceSettings right)
        {
            // Identical references, including two nulls, are equal. After the next check both
            // sides are non-null, so Equals is never called on null.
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
            AudioProcessorSourceSettings left, AudioProcessorSourceSettings right)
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
            return this.Equals(obj as AudioProcessorSourceSettings);
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// Determines whether a specified instance of AudioProcessorSourceSettings is
        /// equal to the current AudioProcessorSourceSettings.
        /// </summary>
        /// <param name="other"> The AudioProcessorSourceSettings to compare.</param>
        /// <returns></returns>
        public bool Equals(AudioProcessorSourceSettings other)
        {
            // This goes through the overloaded operator, which handles null with ReferenceEquals,
            // so it does not recurse back into Equals.
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;

            }

            // A derived instance never equals a base one, so a == b and b == a always agree.
            if (this.GetType() != other.GetType())
            {
                return false;
            }

            // No fields are compared: same-type instances are always equal.
            return true;
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // The hash depends only on the runtime type, the same thing Equals compares, so equal
            // instances always hash alike.
            return this.GetType().GetHashCode();
        }      


        //-------------------------------------------------------------------
        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns></returns>
        public virtual object DeepClone()
        {
            // The new instance is of the base type. A derived class must override this to keep its
            // own type in the clone.
            return this.DeepClone(new AudioProcessorSourceSettings());
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// Copies all properties of current instance to the specified object.
        /// </summary>
        /// <returns>The copy if the operation succeeds, otherwise null.</returns>        
        protected AudioProcessorSourceSettings DeepClone(AudioProcessorSourceSettings obj)
        {
            // Null in gives null out, as the summary promises.
            if (obj == null)
            {
                return null;
            }

            // There are no members to copy, so obj is handed back unchanged.
            return obj;
        }
    }
}
