namespace SV2.Types.Decoder
{
    using System;
    using System.Globalization;
    using System.Reflection;
    using System.Runtime.Serialization;
    using ServiceStack;

    /// <summary>
    /// The module LocalAudioOut.
    /// </summary>
    [Serializable]
    [DataContract]
    [Api(Description = "Device's local audio output module.")]
    public class LocalAudioOut : ModuleBase<LocalAudioOutSettings>, IInModule, IEquatable<LocalAudioOut>, IGetPortIndex
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LocalAudioOut" /> class.
        /// </summary>
        public LocalAudioOut()
        {
        }

        #region IGetPortIndex

        /// <summary>
        /// Gets the audio output index.
        /// </summary>
        /// <value>The audio output index.</value>
        public int PortIndex => this.Settings.OutputIndex;

        #endregion

        /// <summary>
        /// Gets or sets the In modules.
        /// </summary>
        /// <value>The In modules.</value>
        [DataMember]
        [ApiMember(Name = "In", Description = "The module connected at the input of this module. The LocalAudioOut.In can only be a Decoder module.")]
        public IModule In { get; set; }

        #region operators based on Equals implementation

        /// <summary>
        /// Implements the == (equality) operator.
        /// </summary>
        /// <param name="left">The left argument of the operator.</param>
        /// <param name="right">The right argument of the operator.</param>
        /// <returns>The result of the operator.</returns>
        public static bool operator ==(LocalAudioOut left, LocalAudioOut right)
        {
            // When left is null the result is whether right is null. Casting right to object
            // avoids calling this operator recursively.
            return left?.Equals(right) ?? (object) right == null;
        }

        /// <summary>
        /// Implements the != (inequality) operator.
        /// </summary>
        /// <param name="left">The left argument of the operator.</param>
        /// <param name="right">The right argument of the operator.</param>
        /// <returns>The result of the operator.</returns>
        public static bool operator !=(LocalAudioOut left, LocalAudioOut right)
        {
            return !(left == right);
        }

        #endregion


        /// <summary>
        /// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
        /// <returns><c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as LocalAudioOut);
        }

        /// <summary>
        /// Determines whether the specified <see cref="IModule "/>, is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="IModule "/> to compare with this instance.</param>
        /// <returns><c>true</c> if the specified <see cref="IModule "/> is equal to this instance; otherwise, <c>false</c>.</returns>
        public override bool Equals(IModule other)
        {
            // A module of any other type becomes null and compares unequal.
            return this.Equals(other as LocalAudioOut);
        }

        /// <summary>
        /// Determines whether the specified <see cref="LocalAudioOut" />, is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="LocalAudioOut" /> to compare with this instance.</param>
        /// <returns><c>true</c> if the specified <see cref="LocalAudioOut" /> is equal to this instance; otherwise, <c>false</c>.</returns>
        public bool Equals(LocalAudioOut other)
        {
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // For a non-null other, the overloaded == calls back here with null and stops at the
            // object-cast test.
            if (other == null)
            {
                return false;
            }

            // Only ModuleBase state takes part in equality. In is not compared in this method.
            return base.Equals(other);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
        public override int GetHashCode()
        {
            // Kept aligned with Equals, which adds no fields.
            return base.GetHashCode();
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            var format = ", Input = {0}";

            // The text is appended to the base text, e.g. ", Input = None" when nothing is
            // connected.
            return base.ToString() + string.Format(CultureInfo.InvariantCulture, format, this.In?.ModuleID.ToString() ?? "None");
        }

        /// <summary>
        /// Deep clone this object.
        /// </summary>
        /// <returns>A new instance of the derived class with only the properties deeply cloned.</returns>
        public override object DeepClone()
        {
            // A new LocalAudioOut is handed to the copying overload, so the clone keeps this exact
            // type.
            return this.DeepClone(new LocalAudioOut());
        }

        /// <summary>
        /// Determines whether a specified module type can be connected at a specified endpoint.
        /// The In module of a LocalAudioOut module can only be an audio source module.
        /// </summary>
        /// <param name="endPoint">The end point of this module.</param>
        /// <param name="moduleType">The type of the module to be connected.</param>
        /// <returns><c>true</c> if the module can be connected; otherwise, <c>false</c>.</returns>
        public override bool CanConnect(ModuleEndpoint endPoint, Type moduleType)
        {
            // Only the In endpoint can be connected. Any type implementing IAudioSource is
            // accepted, including Decoder.
            return endPoint == ModuleEndpoint.In && typeof(IAudioSource).GetTypeInfo().IsAssignableFrom(moduleType.GetTypeInfo());
        }

        /// <summary>
        /// Deeply clones this object.
        /// </summary>
        /// <param name="obj">An instance of the <see cref="LocalAudioOut" /> class to deep clone.</param>
        /// <returns>A clone of this object.</returns>
        protected LocalAudioOut DeepClone(LocalAudioOut obj)
        {
            if (obj == null)
            {
                return null;
            }

            // The base copies its state into obj. In is not assigned by this method.
            base.DeepClone(obj);

            return obj;
        }
    }
}
