namespace SV2.Types
{
    using System;
    using System.Globalization;
    using System.Runtime.Serialization;
    using ServiceStack;
    /// <summary>
    /// Represents a frame rate as a fractional value
    /// </summary>
    [DataContract]
    [Serializable]
    [Api("Frame rate fractional representation in frames per second.")]
    public class FrameRate : IEquatable<FrameRate>, IDeepCloneable
    {
        #region Constructor
        /// <summary>
        /// The default is 0/1, a zero rate with a valid denominator, so AsDouble and ToString give
        /// 0 instead of dividing by zero.
        /// </summary>
        public FrameRate() : base() { Numerator = 0; Denominator = 1; }
        #endregion

        #region Properties

        /// <summary>
        /// Numerator part of the frame rate.
        /// </summary>
        [DataMember]
        [ApiMember(Name = "Numerator", Description = "Numerator part of the frame rate.")]
        public int Numerator { get; set; }


        /// <summary>
        /// Denominator part of the frame rate.
        /// </summary>
        [DataMember]
        [ApiMember(Name = "Denominator", Description = "Denominator part of the frame rate.")]
        public int Denominator { get; set; }

        #endregion


        #region Operators

        /// <summary>
        /// Tests for equality between two objects.
        /// </summary>
        /// <param name="left">Left-hand side operand.</param>
        /// <param name="right">Right-hand side operand.</param>
        /// <returns>True if left is equal to right; false otherwise.</returns>
        public static bool operator ==(FrameRate left, FrameRate right)
        {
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


        /// <summary>
        /// Tests for disequality between two objects.
        /// </summary>
        /// <param name="left">Left-hand side operand.</param>
        /// <param name="right">Right-hand side operand.</param>
        /// <returns>True if left is unequal to right; false otherwise.</returns>
        public static bool operator !=(FrameRate left, FrameRate right)
        {
            return !(left == right);
        }


        /// <summary>
        /// Less than operator.
        /// </summary>
        /// <param name="left">Left-hand side operand.</param>
        /// <param name="right">Right-hand side operand.</param>
        /// <returns>True if left is less than right; otherwise, false.</returns>
        public static bool operator <(FrameRate left, FrameRate right)
        {
            // A zero denominator ranks above every rate. It is never less than anything, and any
            // valid rate is less than it.
            if (left.Denominator == 0)
            {
                return false;
            }

            if (right.Denominator == 0)
            {
                return true;
            }

            // The comparison is done in doubles, so equivalent fractions such as 60/2 and 30/1 are
            // neither less nor greater, even though Equals treats them as different.
            return (double)left.Numerator / left.Denominator < (double)right.Numerator / right.Denominator;
        }


        /// <summary>
        /// Greater than operator
        /// </summary>
        /// <param name="left">Left-hand side operand.</param>
        /// <param name="right">Right-hand side operand.</param>
        /// <returns>True if left is more than right; otherwise, false.</returns>
        public static bool operator >(FrameRate left, FrameRate right)
        {
            // This mirrors <. A zero denominator on the left is always greater, even when the
            // right side's denominator is also zero.
            if (left.Denominator == 0)
            {
                return true;
            }

            if (right.Denominator == 0)
            {
                return false;
            }

            return (double)left.Numerator / left.Denominator > (double)right.Numerator / right.Denominator;
        }
        #endregion


        #region Object overloads

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return Equals(obj as FrameRate);
        }


        /// <inheritdoc />
        public bool Equals(FrameRate other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            if (GetType() != other.GetType())
            {
                return false;
            }

            // Numerator and denominator are compared as stored, without reducing the fraction.
            return Numerator == other.Numerator && Denominator == other.Denominator;
        }


        /// <inheritdoc />
        public override int GetHashCode()
        {
            unchecked
            {
                // Example for 30/1: 30 shifted becomes 120, and adding 1 gives 121.
                var hash = Numerator.GetHashCode();
                hash = ((hash << 2) | (hash >> 30)) + Denominator.GetHashCode();
                return hash;
            }
        }


        /// <inheritdoc />
        public override string ToString()
        {
            // A zero denominator is printed as the raw fraction, such as 1/0, to avoid dividing by
            // zero.
            if (Denominator == 0)
            {
                return string.Format(CultureInfo.InvariantCulture, "{0}/{1}", Numerator, Denominator);
            }
            else
            {
                // N2 rounds to two decimals with invariant grouping, so 30000/1001 prints 29.97
                // and 1000/1 prints 1,000.00.
                return string.Format(CultureInfo.InvariantCulture, "{0:N2}", (double)Numerator / Denominator);
            }
        }

        #endregion


        #region IDeepCloneable Interface

        /// <summary>
        /// Gets a deep copy of the object.
        /// </summary>
        /// <returns>A deep copy of the object.</returns>
        public virtual object DeepClone()
        {
            return new FrameRate()
            {
                Numerator = this.Numerator,
                Denominator = this.Denominator
            };
        }

        #endregion

        /// <summary>
        /// Return a double representation of the value
        /// </summary>
        /// <returns>The frame rate as a double.</returns>
        public double AsDouble()
        {
            // There is no zero check here. A zero denominator gives infinity, or NaN for 0/0,
            // following double division.
            return (double)Numerator / (double)Denominator;
        }
    }
}
