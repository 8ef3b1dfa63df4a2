using System;
using System.Diagnostics.Contracts;
using System.Globalization;
using System.Runtime.Serialization;
using Contracts = SV2.Types.DesignByContracts.Contracts;

namespace SV2.Types
{
    /// <summary>
    /// A terminology definintion: In the V2 'core', a pipeline represents an end-to-end isolated module processing chain. 
    /// Within a pipeline, multiple modules are chained to form a 'module graph'. 
    /// Module topology, internal to a pipeline, is formed as a product of the aggregation of each module's internal connection state.
    /// Once a 'module graph' is formed, its viable inputs (the first modules) and outputs (the last modules) are made known to external clients.
    /// Externally, the terminology of 'input' and 'output' is preferred for their dataflow truth; in the domain of their inward facing connections, an 'input' module is considered an 'output' module and vice versa. 
    /// </summary>
    /// <summary> Object definition for microphone capture settings data.</summary>
    [Serializable]
    [DataContract]
    public class MicrophoneCaptureSettings: IEquatable<MicrophoneCaptureSettings>, IDeepCloneable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MicrophoneCaptureSettings" /> class.
        /// </summary>
        public MicrophoneCaptureSettings()
        {
            // Capture starts stopped. SamplingFormat is not set and keeps its type's default.
            // DataContractSerializer skips this constructor, so an absent FailSafeMicInput reads
            // as false.
            this.UserAction = UserAction.Stop;
            this.FailSafeMicInput = false;
        }

        /// <summary>
        /// Gets or sets the user control.
        /// </summary>
        /// <value>The capture  user control.</value>
        [DataMember]
        public UserAction UserAction { get; set; }

        /// <summary>
        /// Gets or sets the sampling format.
        /// </summary>
        /// <value>The capture sampling format.</value>
        [DataMember]
        public AudioSamplingFormat SamplingFormat { get; set; }

        /// <summary>
        /// Gets or sets the FailSafe mic input.
        /// </summary>
        /// <value>The fail safe mic input.</value>
        [DataMember(IsRequired = false)]
        public bool FailSafeMicInput { get; set; }

        #region IEquatable implementation

        /// <summary>
        /// Indicates whether two arguments are equal.
        /// </summary>
        /// <param name="left">Left-hand value.</param>
        /// <param name="right">Right-hand value.</param>
        /// <returns>true if left=right, false otherwise.</returns>
        public static bool operator ==(MicrophoneCaptureSettings left, MicrophoneCaptureSettings right)
        {
            // This also makes two null operands equal.
            if (ReferenceEquals(left, right)) { return true; }

            // If either is null then they are not equal
            if ((object)left == null || (object)right == null) { return false; }

            // Check member fields
            return left.Equals(right);
        }

        /// <summary>
        /// Indicates whether two arguments are not equal.
        /// </summary>
        /// <param name="left">Left-hand value.</param>
        /// <param name="right">Right-hand value.</param>
        /// <returns>true if left!=right, false otherwise.</returns>
        public static bool operator !=(MicrophoneCaptureSettings left, MicrophoneCaptureSettings right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        /// <param name="obj">The object to compare with the current object. </param>
        public override bool Equals(object obj)
        {
            // An argument that is not a MicrophoneCaptureSettings casts to null and compares
            // unequal.
            return this.Equals(obj as MicrophoneCaptureSettings);
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same name.
        /// </summary>
        /// <returns>
        /// true if the current object is equal to the other parameter; otherwise, false.
        /// </returns>
        /// <param name="other">An name object to compare to this object .</param>
        public bool Equals(MicrophoneCaptureSettings other)
        {
            if (other == null) { return false; }

            if (ReferenceEquals(this, other)) { return true; }

            // The runtime types must match exactly, so a derived settings object never equals a
            // base one.
            if (this.GetType() != other.GetType()) { return false; }

            // Check member fields
            return this.UserAction == other.UserAction
                   && this.SamplingFormat == other.SamplingFormat
                   && this.FailSafeMicInput == other.FailSafeMicInput;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            // unchecked lets the combined hash wrap instead of throwing.
            unchecked
            {
                // Calculate hash from member fields
                int result = this.UserAction.GetHashCode();

                // Each step shifts the value left by two, ORs in its top bits and adds the next
                // field. A start of 2 and a next hash of 1 give 9.
                result = (result << 2 | result >> 30) + this.SamplingFormat.GetHashCode();

                result = (result << 2 | result >> 30) + this.FailSafeMicInput.GetHashCode();

                return result;
            }
        }

        #endregion

        #region IObject implementation
        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return string.Format(
                CultureInfo.InvariantCulture, 
                "User action = {0}, Sampling format = {1} FailSafeMicInput {2}", 
                this.UserAction,
                this.SamplingFormat,
                this.FailSafeMicInput);
        }
        #endregion

        #region Implementation of IDeepCloneable

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public virtual object DeepClone()
        {
            // Passing a fresh instance as the target keeps the clone's runtime type.
            return this.DeepClone(new MicrophoneCaptureSettings());
        }

        #endregion

        #region DeepClone method

        /// <summary>
        /// Creates a copy of the passed in object'obj'. 
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns>new instance of this object with all it's members also being cloned.</returns>
        [Pure]
        protected MicrophoneCaptureSettings DeepClone(MicrophoneCaptureSettings obj)
        {
            if (obj == null)
            {
                // A null target yields null.
                return null;
            }

            // All three members are assigned directly, with no nested DeepClone.
            obj.UserAction = this.UserAction;
            obj.SamplingFormat = this.SamplingFormat;
            obj.FailSafeMicInput = this.FailSafeMicInput;

            return obj;
        }

        #endregion
    }
}
