using SV2.Types.Utilities;
using System;
using System.Runtime.Serialization;

namespace SV2.Types
{
    /// <summary>
    /// Size with double values in 2-dimensional space.
    /// </summary>
    [DataContract]
    [Serializable]
    public class SizeDouble : IEquatable<SizeDouble>, IDeepCloneable
    {
        #region Properties
        /// <summary>
        /// Negative and zero values are allowed. IsEmpty reports them.
        /// </summary>
        [DataMember]
        public double Width { get; set; }

        [DataMember]
        public double Height { get; set; }

        /// <summary>
        /// A zero or negative dimension counts as empty. NaN does not, because comparisons with NaN
        /// are false.
        /// </summary>
        public bool IsEmpty => (Width <= 0) || (Height <= 0);
        #endregion //Properties

        #region Operators

        /// <summary>
        /// Explicit conversion that copies Width and Height into a new SizeDouble.
        /// </summary>
        public static explicit operator SizeDouble(Size value)
        {
            return new SizeDouble()
            {
                Width = value.Width,
                Height = value.Height
            };
        }

        /// <summary>
        /// Adds the two specified <see cref="SizeDouble"/> objects.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>The addition result.</returns>
        public static SizeDouble operator +(SizeDouble left, SizeDouble right)
        {
            // Every operator builds a new instance and leaves both operands unchanged. Operands
            // must be non-null.
            return new SizeDouble()
            {
                Width = left.Width + right.Width,
                Height = left.Height + right.Height
            };
        }

        /// <summary>
        /// Subtracts the two specified <see cref="SizeDouble"/> objects.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>The subtraction result.</returns>
        public static SizeDouble operator -(SizeDouble left, SizeDouble right)
        {
            // The result can be negative, which makes IsEmpty true.
            return new SizeDouble()
            {
                Width = left.Width - right.Width,
                Height = left.Height - right.Height
            };
        }

        /// <summary>
        /// Divides specified size by a scalar.
        /// </summary>
        /// <param name="elem">The size element.</param>
        /// <param name="scalar">The scalar.</param>
        /// <returns>The division result.</returns>
        public static SizeDouble operator /(SizeDouble elem, double scalar)
        {
            // A zero scalar gives infinities or NaN without throwing. RectangleDouble.Center
            // divides by 2 here.
            return new SizeDouble()
            {
                Width = elem.Width / scalar,
                Height = elem.Height / scalar
            };
        }

        /// <summary>
        /// Equality operator.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>If sizes are equal.</returns>
        public static bool operator ==(SizeDouble left, SizeDouble right)
        {
            // ReferenceEquals covers the same instance and two nulls. A null left equals only a
            // null right.
            return ReferenceEquals(left, right)
                || (left?.Equals(right) ?? ReferenceEquals(right, null));
        }

        /// <summary>
        /// Inequality operator.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>If sizes are different.</returns>
        public static bool operator !=(SizeDouble left, SizeDouble right)
        {
            return !(left == right);
        }
        #endregion //Operators

        #region Equality members
        /// <summary>
        /// Determines whether the specified <see cref="SizeDouble" /> is equal to this instance.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="SizeDouble" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            // An argument that is not a SizeDouble becomes null through the as cast, so the result
            // is false.
            return Equals(obj as SizeDouble);
        }

        #region Methods
        /// <summary>
        /// Normalizes the size by the specified reference element size.
        /// </summary>
        /// <param name="refElem">The reference element size.</param>
        /// <returns>The normalized size.</returns>
        public SizeDouble Normalize(SizeDouble refElem)
        {
            // Ratio per axis. For example, 480 x 270 against 1920 x 1080 gives (0.25, 0.25). A
            // zero reference dimension gives infinity or NaN.
            return new SizeDouble()
            {
                Width = Width / refElem.Width,
                Height = Height / refElem.Height
            };
        }

        /// <summary>
        /// Rounds the size values to the specified number of fractional digits.
        /// </summary>
        /// <param name="decimals">Number of fractional digits.</param>
        /// <returns>The size rounded.</returns>
        public SizeDouble Round(int decimals)
        {
            // Math.Round rounds half to even by default, so 0.125 with 2 decimals may give 0.12.
            return new SizeDouble()
            {
                Width = Math.Round(Width, decimals),
                Height = Math.Round(Height, decimals),
            };
        }
        #endregion //Methods

        /// <summary>
        /// Determines whether the specified <see cref="SizeDouble" /> is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="SizeDouble" /> to compare to this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="SizeDouble" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(SizeDouble other)
        {
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // This goes through the overloaded operator, which settles null operands with
            // ReferenceEquals.
            if (other == null)
            {
                return false;
            }

            if (GetType() != other.GetType())
            {
                return false;
            }

            // Compares exactly, with no tolerance. Use Round first when near-equal sizes should
            // match.
            return (Width == other.Width) &&
                (Height == other.Height);
        }
        #endregion //Equality

        #region Object overrides
        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A hash code that represents the current <see cref="T:System.Object" />.</returns>
        public override int GetHashCode()
        {
            // Hashes the same fields that Equals compares, so equal sizes hash alike.
            var hb = new HashCodeBuilder();
            hb.Add(Width);
            hb.Add(Height);

            return hb;
        }

        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="string" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // No culture is given, so the current culture formats the numbers.
            return string.Format("({0}, {1})", Width, Height);
        }
        #endregion //Object overrides

        #region ICloneable
        /// <summary>
        /// Creates a deep copy of this instance.
        /// </summary>
        /// <returns>A deep copy of this instance.</returns>
        public virtual object DeepClone()
        {
            return new SizeDouble()
            {
                Width = this.Width,
                Height = this.Height
            };
        }
        #endregion //ICloneable
    }
}
