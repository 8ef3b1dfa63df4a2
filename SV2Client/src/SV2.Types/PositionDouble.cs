using SV2.Types.Utilities;
using System;
using System.Runtime.Serialization;

namespace SV2.Types
{
    /// <summary>
    /// Position with double values in 2-dimensional space.
    /// </summary>
    [DataContract]
    [Serializable]
    public class PositionDouble : IEquatable<PositionDouble>, IDeepCloneable
    {
        #region Properties
        /// <summary>
        /// Returns a new instance on every call, so a caller that changes X or Y on the result
        /// never alters the origin seen by others.
        /// </summary>
        public static PositionDouble Origin
        {
            get { return new PositionDouble() { X = 0.0d, Y = 0.0d }; }
        }

        [DataMember]
        public double X { get; set; }

        [DataMember]
        public double Y { get; set; }
        #endregion //Properties

        #region Operators
        /// <summary>
        /// Adds the two specified position objects.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>The addition result.</returns>
        public static PositionDouble operator +(PositionDouble left, PositionDouble right)
        {
            // Every operator builds a new instance and leaves both operands unchanged. Operands
            // must be non-null, since their members are read directly.
            return new PositionDouble()
            {
                X = left.X + right.X,
                Y = left.Y + right.Y
            };
        }

        /// <summary>
        /// Adds the specified position and size objects.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>The addition result.</returns>
        public static PositionDouble operator +(PositionDouble left, SizeDouble right)
        {
            // Offsets the position by a size. For example, (2, 3) plus a 4 x 5 size gives (6, 8).
            return new PositionDouble()
            {
                X = left.X + right.Width,
                Y = left.Y + right.Height
            };
        }

        /// <summary>
        /// Negates specified position.
        /// </summary>
        /// <param name="elem">The position element.</param>
        /// <returns>The negation result.</returns>
        public static PositionDouble operator -(PositionDouble elem)
        {
            return new PositionDouble()
            {
                X = -elem.X,
                Y = -elem.Y
            };
        }

        /// <summary>
        /// Subtracts the second position object from the first.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>The subtraction result.</returns>
        public static PositionDouble operator -(PositionDouble left, PositionDouble right)
        {
            return new PositionDouble()
            {
                X = left.X - right.X,
                Y = left.Y - right.Y
            };
        }

        /// <summary>
        /// Subtract the specified size from the position object.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>The subtraction result.</returns>
        public static PositionDouble operator -(PositionDouble left, SizeDouble right)
        {
            return new PositionDouble()
            {
                X = left.X - right.Width,
                Y = left.Y - right.Height
            };
        }

        /// <summary>
        /// Divides specified position by a scalar.
        /// </summary>
        /// <param name="elem">The position element.</param>
        /// <param name="scalar">The scalar.</param>
        /// <returns>The division result.</returns>
        public static PositionDouble operator /(PositionDouble elem, double scalar)
        {
            // Follows double rules, so a zero scalar gives infinities or NaN and does not throw.
            // For example, (4, 6) / 2 gives (2, 3).
            return new PositionDouble()
            {
                X = elem.X / scalar,
                Y = elem.Y / scalar
            };
        }

        /// <summary>
        /// Equality operator.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>If positions are equal.</returns>
        public static bool operator ==(PositionDouble left, PositionDouble right)
        {
            // ReferenceEquals covers the same instance and the case where both are null. When left
            // is null, the result is true only if right is also null.
            return ReferenceEquals(left, right)
            || (left?.Equals(right) ?? ReferenceEquals(right, null));
        }

        /// <summary>
        /// Inequality operator.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>If elements are different.</returns>
        public static bool operator !=(PositionDouble left, PositionDouble right)
        {
            return !(left == right);
        }
        #endregion //Operators

        #region Equality members
        /// <summary>
        /// Determines whether the specified <see cref="PositionDouble" /> is equal to this instance.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="PositionDouble" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            // An argument that is not a PositionDouble becomes null through the as cast, so the
            // result is false.
            return Equals(obj as PositionDouble);
        }

        /// <summary>
        /// Rounds the position to the specified number of fractional digits.
        /// </summary>
        /// <param name="decimals">Number of fractional digits.</param>
        /// <returns>The rounded position.</returns>
        public PositionDouble Round(int decimals)
        {
            // Math.Round defaults to rounding half to even, so 2.5 with 0 decimals gives 2.
            // Decimals outside 0 to 15 throws ArgumentOutOfRangeException.
            return new PositionDouble()
            {
                X = Math.Round(this.X, decimals),
                Y = Math.Round(this.Y, decimals),
            };
        }

        /// <summary>
        /// Treats this position as the top-left corner. For example, (1, 2) with width 3 and height
        /// 4 gives Left 1, Top 2, Right 4, Bottom 6.
        /// </summary>
        public RectangleDouble ToRectangleDouble(double width, double height)
        {
            return new RectangleDouble()
            {
                Left = X,
                Top = Y,
                Right = X + width,
                Bottom = Y + height
            };
        }

        /// <summary>
        /// Determines whether the specified <see cref="PositionDouble" /> is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="PositionDouble" /> to compare to this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="PositionDouble" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(PositionDouble other)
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

            // Requiring the exact same runtime type keeps equality symmetric between this class
            // and any subclass.
            if (GetType() != other.GetType())
            {
                return false;
            }

            // Compares exactly, so 0.1 + 0.2 does not equal 0.3. A NaN coordinate is never equal,
            // so such a position matches only its own reference. Call Round first if tolerance is
            // needed.
            return (X == other.X) && (Y == other.Y);
        }
        #endregion //Equality members

        #region Object overrides
        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A hash code that represents the current <see cref="T:System.Object" />.</returns>
        public override int GetHashCode()
        {
            // Hashes the same fields that Equals compares, so equal positions hash alike.
            // Returning hb relies on its conversion to int.
            var hb = new HashCodeBuilder();
            hb.Add(X);
            hb.Add(Y);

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
            // No culture is given, so the current culture formats the numbers. For example, 1.5
            // may print as 1,5.
            return string.Format("({0}, {1})", this.X, this.Y);
        }
        #endregion //Object overrides

        #region ICloneable
        /// <summary>
        /// Creates a deep copy of this instance.
        /// </summary>
        /// <returns>A deep copy of this instance.</returns>
        public virtual object DeepClone()
        {
            // Both coordinates are values, so the copy shares nothing with this instance.
            return new PositionDouble()
            {
                X = this.X,
                Y = this.Y
            };
        }
        #endregion //ICloneable
    }
}
