namespace SV2.Types.Decoder
{
    using System.Runtime.Serialization;
    using ServiceStack;
    using Utilities;

    /// <summary>
    /// The settings of LocalAudioOut Pipeline module.
    /// </summary>
    [System.Serializable]
    [DataContract]
    [Api(Description = "The settings of the LocalAudioOut Pipeline module.")]
    public class LocalAudioOutSettings : System.IEquatable<LocalAudioOutSettings>, IDeepCloneable
    {
        /// <summary>
        /// Gets or sets the audio output index.
        /// </summary>
        /// <value>The output index.</value>
        [DataMember]
        [ApiMember(Name = "OutputIndex", Description = "The audio output index.", IsRequired = true)]
        public int OutputIndex { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="LocalAudioOutSettings" /> is enabled.
        /// </summary>
        /// <value><c>true</c> if enable; otherwise, <c>false</c>.</value>
        [DataMember]
        [ApiMember(Name = "Enable", Description = "Boolean value indicating whether or not the audio output is enabled.", IsRequired = true)]
        public bool Enable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="LocalAudioOutSettings" /> is mute.
        /// </summary>
        /// <value><c>true</c> if mute; otherwise, <c>false</c>.</value>
        [DataMember]
        [ApiMember(Name = "Mute", Description = "Boolean value indicating whether or not the audio output is muted.")]
        public bool Mute { get; set; }

        /// <summary>
        /// Gets or sets the volume level.
        /// </summary>
        /// <value>The volume level.</value>
        [DataMember]
        [ApiMember(Name = "VolumeLevel", Description = "The volume level of this audio output. This value must be between 0 and 100. Default is 50.")]
        public uint VolumeLevel { get; set; } = 50;
        
        /// <summary>
        /// Implements the == (equality) operator.
        /// </summary>
        /// <param name="left">The left argument of the operator.</param>
        /// <param name="right">The right argument of the operator.</param>
        /// <returns>The result of the operator.</returns>
        public static bool operator ==(LocalAudioOutSettings left, LocalAudioOutSettings right)
        {
            // Two nulls are equal here. The object casts stop the null checks from re-entering
            // this operator.
            if (ReferenceEquals(left, right))
            {
                return true;
            }

            if ((object) left == null || (object) right == null)
            {
                return false;
            }

            return left.Equals(right);
        }

        /// <summary>
        /// Implements the != (inequality) operator.
        /// </summary>
        /// <param name="left">The left argument of the operator.</param>
        /// <param name="right">The right argument of the operator.</param>
        /// <returns>The result of the operator.</returns>
        public static bool operator !=(LocalAudioOutSettings left, LocalAudioOutSettings right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
        /// <returns><c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as LocalAudioOutSettings);
        }

        /// <summary>
        /// Determines whether the specified <see cref="LocalAudioOutSettings" />, is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="LocalAudioOutSettings" /> to compare with this instance.</param>
        /// <returns><c>true</c> if the specified <see cref="LocalAudioOutSettings" /> is equal to this instance; otherwise, <c>false</c>.</returns>
        public bool Equals(LocalAudioOutSettings other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // An exact type match is required, so a derived settings class never equals this one.
            if (GetType() != other.GetType())
            {
                return false;
            }

            // Every field is compared. A field added later must also be added here, in
            // GetHashCode, in ToString and in the copying overload.
            return this.OutputIndex == other.OutputIndex && this.Enable == other.Enable &&
                   this.Mute == other.Mute && this.VolumeLevel == other.VolumeLevel;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
        public override int GetHashCode()
        {
            // Hashes the same four fields that Equals compares.
            var hashCode = new HashCodeBuilder(0);
            hashCode.Add(this.OutputIndex);
            hashCode.Add(this.Enable);
            hashCode.Add(this.Mute);
            hashCode.Add(this.VolumeLevel);

            return hashCode;
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            // A new instance prints "OutputIndex = 0, Enable = False, Mute = False, VolumeLevel =
            // 50".
            return $"OutputIndex = {this.OutputIndex}, Enable = {this.Enable}, Mute = {this.Mute}, VolumeLevel = {this.VolumeLevel}";
        }

        /// <summary>
        /// Deep clone this object.
        /// </summary>
        /// <returns>A new instance of the derived class with all the properties deeply cloned.</returns>
        public virtual object DeepClone()
        {
            // This is virtual, so a derived class should override it to create its own type.
            // Otherwise the clone would fail the type check in Equals.
            return DeepClone(new LocalAudioOutSettings());
        }

        /// <summary>
        /// Deeply clones the specified object.
        /// </summary>
        /// <param name="obj">An instance of the <see cref="LocalAudioOutSettings" /> class to deeply clone.</param>
        /// <returns>
        /// A clone of this object.
        /// </returns>
        protected LocalAudioOutSettings DeepClone(LocalAudioOutSettings obj)
        {
            if (obj == null)
            {
                return null;
            }

            // All four fields are value types, so plain assignment is already a full copy.
            obj.OutputIndex = this.OutputIndex;
            obj.Enable = this.Enable;
            obj.Mute = this.Mute;
            obj.VolumeLevel = this.VolumeLevel;

            return obj;
        }

    }
}
