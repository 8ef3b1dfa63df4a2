/*
 * An ARGB color with one byte per component, compared by value and printed as a hex string. The ==
 * operator settles references and nulls and then calls Equals, which compares all four components.
 * The hash code combines them in the order alpha, red, green, blue.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using SV2.Types.Utilities;

namespace SV2.Types
{
    /// <summary>
    /// A color as an ARGB pixel, 8 bits per component.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ArgbPixel : IEquatable<ArgbPixel>, IDeepCloneable
    {
        /// <summary>Gets or sets the alpha component (255 is opaque).</summary>
        [DataMember]
        public byte Alpha { get; set; }

        /// <summary>Gets or sets the red component.</summary>
        [DataMember]
        public byte Red { get; set; }

        /// <summary>Gets or sets the green component.</summary>
        [DataMember]
        public byte Green { get; set; }

        /// <summary>Gets or sets the blue component.</summary>
        [DataMember]
        public byte Blue { get; set; }

        #region IEquatable implementation

        public static bool operator ==(ArgbPixel left, ArgbPixel right)
        {
            if (ReferenceEquals(left, right)) { return true; }

            // The casts to object keep these null tests from calling this operator again.
            if ((object)left == null || (object)right == null) { return false; }

            return left.Equals(right);
        }

        public static bool operator !=(ArgbPixel left, ArgbPixel right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as ArgbPixel);
        }

        public bool Equals(ArgbPixel other)
        {
            // Goes through the == operator above, whose reference check and cast null checks
            // settle a null operand without recursing into Equals.
            if (other == null) { return false; }

            if (ReferenceEquals(this, other)) { return true; }

            if (this.GetType() != other.GetType()) { return false; }

            return this.Alpha == other.Alpha
                   && this.Red == other.Red
                   && this.Green == other.Green
                   && this.Blue == other.Blue;
        }

        public override int GetHashCode()
        {
            var builder = new HashCodeBuilder();
            builder.Add(this.Alpha);
            builder.Add(this.Red);
            builder.Add(this.Green);
            builder.Add(this.Blue);
            return builder;
        }

        #endregion

        public override string ToString()
        {
            // Prints alpha first, two uppercase hex digits per component, whatever the current
            // culture. For example, alpha 255, red 16, green 0 and blue 1 give "#FF100001".
            return string.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}{3:X2}", this.Alpha, this.Red, this.Green, this.Blue);
        }

        public virtual object DeepClone()
        {
            return new ArgbPixel { Alpha = this.Alpha, Red = this.Red, Green = this.Green, Blue = this.Blue };
        }
    }
}
