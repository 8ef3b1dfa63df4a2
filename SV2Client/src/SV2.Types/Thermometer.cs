namespace SV2.Types
{
    using System;
    using System.Runtime.Serialization;

    using SV2.Types.Utilities;

    /// <summary>
    /// A Thermometer that is used to communicate temperatures from various locations on the SV2.
    /// </summary>
    [Serializable]
    [DataContract]
    public class Thermometer : IEquatable<Thermometer>, IDeepCloneable
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the identifier of the Thermometer.
        /// </summary>
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the name of the Thermometer.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the Thermometer type.
        /// </summary>
        [DataMember]
        public SubDeviceType Type { get; set; }

        /// <summary>
        /// Gets or sets the temperature that the thermometer is reading at the moment of the poll.
        /// </summary>
        [DataMember]
        public double Temperature { get; set; }

        #endregion

        #region Overrides and Operators

        /// <summary>
        /// Equalities operator.
        /// </summary>
        /// <param name="left">Left hand-side parameter.</param>
        /// <param name="right">Right hand-side parameter.</param>
        /// <returns>True or false, depending on the equality of the object passed.</returns>
        public static bool operator ==(Thermometer left, Thermometer right)
        {
            if (ReferenceEquals(left, right))
            {
                return true;
            }

            // The casts to object keep this null test from calling this operator again.
            if (((object)left == null) || ((object)right == null))
            {
                return false;
            }

            return left.Equals(right);
        }

        /// <summary>
        /// Computes the result of the != operator.
        /// </summary>
        /// <param name="left">Left hand-side parameter.</param>
        /// <param name="right">Right hand-side parameter.</param>
        /// <returns>True or false, depending on the equality of the object passed.</returns>
        public static bool operator !=(Thermometer left, Thermometer right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Check two object for equality.
        /// </summary>
        /// <param name="obj">Object to check for equality with the current instance. </param>
        /// <returns>True or false depending on the equality of the object passed. </returns>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as Thermometer);
        }

        /// <summary>
        /// Equality methods.
        /// </summary>
        /// <param name="other">Object to be checked for equality. </param>
        /// <returns>True or false depending on the result of the function. </returns>
        public bool Equals(Thermometer other)
        {
            // This uses the overloaded == operator, which settles a null other without calling
            // back into Equals.
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // An instance of a derived type never equals a base instance.
            if (this.GetType() != other.GetType())
            {
                return false;
            }

            // Temperature is compared with ==, so readings must match exactly; Name is compared by
            // string value.
            return this.Id == other.Id && this.Name == other.Name
                   && this.Type == other.Type && this.Temperature == other.Temperature;
        }

        /// <summary>
        /// Function that gets the hash code.
        /// </summary>
        /// <returns>The generated hash code. </returns>
        public override int GetHashCode()
        {
            // Fields are hashed in Equals order so equal thermometers hash alike.
            var hashcode = this.Id.GetHashCode();
            hashcode = (hashcode << 2) | (hashcode >> 30);
            hashcode = hashcode + this.Name?.GetHashCode() ?? 0;
            hashcode = (hashcode << 2) | (hashcode >> 30);
            hashcode += this.Type.GetHashCode();
            hashcode = (hashcode << 2) | (hashcode >> 30);
            hashcode += this.Temperature.GetHashCode();

            return hashcode;
        }

        #endregion

        /// <summary>
        /// Deep clone method.
        /// </summary>
        /// <param name="obj">The object to clone in. </param>
        /// <returns> A new Thermometer  that contains the deep cloned object.</returns>
        public Thermometer DeepClone(Thermometer obj)
        {
            // All members are values or an immutable string, so copying the fields gives an
            // independent copy; obj must not be null.
            obj.Id = this.Id;
            obj.Name = this.Name;
            obj.Type = this.Type;
            obj.Temperature = this.Temperature;

            return obj;
        }

        /// <summary>
        /// Deep clone method
        /// </summary>
        /// <returns>A new Thermometer which is a clone of the current instance. </returns>
        public virtual object DeepClone()
        {
            // Virtual so a derived type can clone into an instance of its own type.
            return this.DeepClone(new Thermometer());
        }
    }
}
