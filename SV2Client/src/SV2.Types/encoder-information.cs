/*
 * Names the encoder module in use and carries two optional audio overrides, each a flag paired
 * with a value. An override value counts only while its flag is set: Equals and GetHashCode both
 * skip it otherwise. Two instances that differ only in an unused override value are therefore
 * equal and hash alike. Cloning still copies every field, including override values that are not
 * in effect.
 */
using SV2.Helpers;
using System;
using System.Runtime.Serialization;

namespace SV2.Types
{
    [Serializable]
    [DataContract]
    public class EncoderInformation
    {
        #region Properties

        [DataMember]
        public Guid EncoderModuleID { get; set; }

        [DataMember]
        public bool IsAudioBitrateOverridden { get; set; }

        [DataMember]
        public int AudioBitrateOverride { get; set; }


        [DataMember]
        public bool IsAudioAACProfileOverridden { get; set; }

        [DataMember]
        public AACProfile AudioAACProfileOverride { get; set; }

        #endregion

        #region Equality

        public static bool operator ==(EncoderInformation left, EncoderInformation right)
        {
            if (ReferenceEquals(left, right))
                return true;

            if (ReferenceEquals(left, null) || ReferenceEquals(right, null))
                return false;

            return left.Equals(right);
        }

        public static bool operator !=(EncoderInformation left, EncoderInformation right) 
		{
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as EncoderInformation);
        }

        public bool Equals(EncoderInformation other)
        {
            if (ReferenceEquals(other, null))
                return false;

            if (ReferenceEquals(this, other))
                return true;

            if (GetType() != other.GetType())
                return false;

            // The module ID and both flags must match first. After that each override value is
            // compared only when its flag is on, and because the flags already match, checking
            // this instance's flag is enough.
            var equals = EncoderModuleID == other.EncoderModuleID &&
                         IsAudioBitrateOverridden == other.IsAudioBitrateOverridden &&
                         IsAudioAACProfileOverridden == other.IsAudioAACProfileOverridden;

			if (equals)
				if (IsAudioBitrateOverridden)
					equals = AudioBitrateOverride == other.AudioBitrateOverride;

			if (equals)
				if (IsAudioAACProfileOverridden)
					equals = AudioAACProfileOverride == other.AudioAACProfileOverride;

            return equals;
        }

        public override int GetHashCode()
        {
            // Mixes each part with a left shift by two, an OR of the right shift by 30, and an
            // add. An unused override adds 0, which matches how Equals ignores it.
            var hashCode = EncoderModuleID.GetHashCode();
            hashCode = ((hashCode << 2) | (hashCode >> 30)) + IsAudioBitrateOverridden.GetHashCode();
            hashCode = ((hashCode << 2) | (hashCode >> 30)) + IsAudioAACProfileOverridden.GetHashCode();
            hashCode = ((hashCode << 2) | (hashCode >> 30)) + (IsAudioBitrateOverridden ? AudioBitrateOverride.GetHashCode() : 0);
            hashCode = ((hashCode << 2) | (hashCode >> 30)) + (IsAudioAACProfileOverridden ? AudioAACProfileOverride.GetHashCode() : 0);
            return hashCode;
        }

        #endregion

        #region Implementation of IDeepCloneable

        public virtual object DeepClone()
        {
            return DeepClone(new EncoderInformation());
        }

        /// <summary>
        /// Writes every field onto the supplied target, used or not, and returns that target.
        /// </summary>
        protected EncoderInformation DeepClone(EncoderInformation obj)
        {
            obj.EncoderModuleID = EncoderModuleID;
            obj.IsAudioBitrateOverridden = IsAudioBitrateOverridden;
            obj.AudioBitrateOverride = AudioBitrateOverride;
            obj.IsAudioAACProfileOverridden = IsAudioAACProfileOverridden;
            obj.AudioAACProfileOverride = AudioAACProfileOverride;
            return obj;
        }

        #endregion
    }
}
