using ServiceStack;
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;

namespace SV2.Types
{
    /// <summary>
    /// Processing Amplifiers parameters.
    /// </summary>
    [DataContract]
    [Api(Description = "Processing Amplifiers parameters.")]
    [Serializable]
    public class ProcAmps : IEquatable<ProcAmps>, IDeepCloneable
    {
        /// <summary>
        /// The phase relationship of the chrominance components in degrees. 
        /// The range is from 0 to 360, with a default of 0 degrees.
        /// </summary>
        [DataMember]
        [ApiMember(Description = "The phase relationship of the chrominance components in degrees." +
            " The range is from 0 to 360, with a default of 0 degrees.", 
            Name = "Hue")]
        public int Hue { get; set; } = 0;

        /// <summary>
        /// The Luminance intensity (black level). 
        /// The range is from 0 to 1000, with a default of 500.
        /// </summary>
        [DataMember]
        [ApiMember(Description = "The Luminance intensity (black level)." +
            " The range is from 0 to 1000, with a default of 500.",
            Name = "Brightness")]
        public int Brightness { get; set; } = 500;

        /// <summary>
        /// The relative difference between higher and lower intensity luminance. 
        /// The range is from 0 to 1000, with a default of 500.
        /// </summary>
        [DataMember]
        [ApiMember(Description = "The relative difference between higher and lower intensity luminance." +
            " The range is from 0 to 1000, with a default of 500.",
            Name = "Contrast")]
        public int Contrast { get; set; } = 500;

        /// <summary>
        /// The color intensity. 
        /// The range is from 0 to 1000, with a default of 500.
        /// </summary>
        [DataMember]
        [ApiMember(Description = "The color intensity." +
            " The range is from 0 to 1000, with a default of 500.",
            Name = "Saturation")]
        public int Saturation { get; set; } = 500;

        #region Operators
        /// <summary>
        /// Equality operator
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>The <see data-cref="bool" /> equality result.</returns>
        public static bool operator ==(ProcAmps left, ProcAmps right)
        {
            // Covers the same instance as well as two nulls.
            if (ReferenceEquals(left, right))
            {
                return true;
            }

            // The casts to object make these null tests compare references instead of calling this
            // operator again.
            if ((object)left == null || (object)right == null)
            {
                return false;
            }

            return left.Equals(right);
        }

        /// <summary>
        /// Inequality operator
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>The <see data-cref="bool" /> equality result.</returns>
        public static bool operator !=(ProcAmps left, ProcAmps right)
        {
            return !(left == right);
        }
        #endregion //Operators

        #region Equality members
        /// <summary>
        /// Determines whether the specified <see data-cref="ProcAmps" /> is equal to this instance.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see data-cref="ProcAmps" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as ProcAmps);
        }

        /// <summary>
        /// Determines whether the specified <see data-cref="ProcAmps" /> is equal to this instance.
        /// </summary>
        /// <param name="other">The <see data-cref="ProcAmps" /> to compare to this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see data-cref="ProcAmps" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(ProcAmps other)
        {
            // The ranges stated on the properties are not checked here. Any values compare field
            // by field.
            if ((object)other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Requires the exact runtime type, so a subclass instance never equals a base
            // instance.
            if (GetType() != other.GetType())
            {
                return false;
            }

            return (Hue == other.Hue) &&
                (Brightness == other.Brightness) &&
                (Contrast == other.Contrast) &&
                (Saturation == other.Saturation);
        }
        #endregion //Equality members

        #region System.Object overrides
        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // Unchecked lets the shifts and additions wrap instead of throwing in a checked build.
            unchecked
            {
                var result = Hue.GetHashCode();
                // Shifts the running value left by 2, ORs in its top bits, then adds the next
                // field, so field order changes the hash. With the defaults: 0 from Hue, then 500,
                // then 2000 + 500 = 2500, then 10000 + 500 = 10500.
                result = ((result << 2) | (result >> 30)) + Brightness.GetHashCode();
                result = ((result << 2) | (result >> 30)) + Contrast.GetHashCode();
                result = ((result << 2) | (result >> 30)) + Saturation.GetHashCode();
                return result;
            }
        }

        /// <summary>
		/// Returns a <see cref="string" /> that represents the current <see cref="object" />.
		/// </summary>
		/// <returns>
		/// A <see cref="string"/> that represents the current <see cref="object"/>.
		/// </returns>
		public override string ToString()
        {
            // Uses the invariant culture so the text is the same everywhere. The fields print in a
            // different order from their declaration.
            return string.Format(
                CultureInfo.InvariantCulture, 
                "Brightness = {0}, Contrast = {1}, Hue = {2}, Saturation = {3}",
                Brightness, Contrast, Hue, Saturation);
        }
        #endregion //System.Object overrides

        #region ICloneable
        /// <summary>
        /// Creates a deep copy of this instance.
        /// </summary>
        /// <returns>A deep copy of this instance.</returns>
        public virtual object DeepClone()
        {
            // All fields are ints, so the copy shares nothing with this instance.
            return new ProcAmps()
            {
                Brightness = this.Brightness,
                Contrast = this.Contrast,
                Hue = this.Hue,
                Saturation = this.Saturation,
            };
        }
        #endregion //ICloneable
    }  
}
