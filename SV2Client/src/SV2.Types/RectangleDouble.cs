using ServiceStack;
using SV2.Types.Utilities;
using System;
using System.Runtime.Serialization;

namespace SV2.Types
{
    /// <summary>
    /// Rectangle with double values in 2-dimensional space.
    /// </summary>
    [DataContract]
    [Serializable]
    [Api(Description = "Rectangle with double values in 2-dimensional space.")]
    public class RectangleDouble : IEquatable<RectangleDouble>, IDeepCloneable
    {
        /// <summary>
        /// All edges are 0, so Width and Height are 0 and IsEmpty is true. A new instance is
        /// returned on every call.
        /// </summary>
        public static RectangleDouble Empty
        {
            get
            {
                return new RectangleDouble()
                {
                };
            }
        }

        /// <summary>
        /// Unit rectangle from (0, 0) to (1, 1), which is the range Normalize produces when a
        /// rectangle lies inside its reference.
        /// </summary>
        public static RectangleDouble Default
        {
            get
            {
                return new RectangleDouble()
                {
                    Top = 0,
                    Left = 0,
                    Right = 1,
                    Bottom = 1,
                };
            }
        }

        #region Properties

        /// <summary>
        /// The edges are stored as given. Left &lt;= Right and Top &lt;= Bottom are not enforced,
        /// so Width and Height can be negative.
        /// </summary>
        [DataMember]
        [ApiMember(Description = "Rectangle Left edge.",
            Name = "Left")]
        public double Left { get; set; }

        [DataMember]
        [ApiMember(Description = "Rectangle Top edge.",
            Name = "Top")]
        public double Top { get; set; }

        [DataMember]
        [ApiMember(Description = "Rectangle Right edge.",
            Name = "Right")]
        public double Right { get; set; }

        [DataMember]
        [ApiMember(Description = "Rectangle Bottom edge.",
            Name = "Bottom")]
        public double Bottom { get; set; }

        /// <summary>
        /// Gets the width.
        /// </summary>
        /// <value>The width.</value>
        public double Width => (this.Right - this.Left);

        /// <summary>
        /// Gets the height.
        /// </summary>
        /// <value>The height.</value>
        public double Height => (this.Bottom - this.Top);

        /// <summary>
        /// Gets or sets the position.
        /// </summary>
        /// <value>The position.</value>
        public PositionDouble Position
        {
            // Returns a new object, so changing it does not move the rectangle. Assign Position to
            // move it.
            get
            {
                return new PositionDouble()
                {
                    X = Left,
                    Y = Top
                };
            }
            set
            {
                // Size is captured before Left and Top change, so the rectangle moves without
                // resizing. For example, (0, 0, 4, 3) moved to (10, 10) becomes (10, 10, 14, 13).
                var size = Size;
                Left = value.X;
                Top = value.Y;
                Right = Left + size.Width;
                Bottom = Top + size.Height;
            }
        }

        /// <summary>
        /// Gets or sets the size.
        /// </summary>
        /// <value>The size.</value>
        public SizeDouble Size
        {
            get
            {
                return new SizeDouble()
                {
                    Width = Width,
                    Height = Height
                };
            }
            // Keeps the top-left corner fixed and moves only Right and Bottom.
            set
            {
                Right = Left + value.Width;
                Bottom = Top + value.Height;
            }
        }

        /// <summary>
        /// Determines whether this instance is empty.
        /// </summary>
        /// <returns>True if this instance is empty. False, otherwise.</returns>
        public bool IsEmpty => Size.IsEmpty;

        /// <summary>
        /// Gets the center.
        /// </summary>
        /// <value>The center.</value>
        public PositionDouble Center => Position + (Size / 2);
        #endregion //Properties

        #region Operators

        /// <summary>
        /// Equality operator.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>If rectangles are equal.</returns>
        public static bool operator ==(RectangleDouble left, RectangleDouble right)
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
        /// <returns>If rectangles are different.</returns>
        public static bool operator !=(RectangleDouble left, RectangleDouble right)
        {
            return !(left == right);
        }
        #endregion //Operators

        #region Methods

        /// <summary>
        /// Rounds the rectangle values to the specified number of fractional digits.
        /// </summary>
        /// <param name="decimals">Number of fractional digits.</param>
        /// <returns>The rounded rectangle.</returns>
        public RectangleDouble Round(int decimals)
        {
            // Each edge is rounded on its own, so Width after rounding may differ from Width
            // rounded.
            return new RectangleDouble()
            {
                Left = Math.Round(Left, decimals),
                Top = Math.Round(Top, decimals),
                Right = Math.Round(Right, decimals),
                Bottom = Math.Round(Bottom, decimals)
            };
        }

        /// <summary>
        /// Gets the intersections between the rectangle and the argument.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns>The new rectangle with the intersection area.</returns>
        public RectangleDouble Intersect(RectangleDouble other)
        {
            // For example, (0, 0, 4, 4) with (2, 2, 6, 6) gives (2, 2, 4, 4).
            var rect = new RectangleDouble()
            {
                Left = Math.Max(Left, other.Left),
                Top = Math.Max(Top, other.Top),
                Right = Math.Min(Right, other.Right),
                Bottom = Math.Min(Bottom, other.Bottom),
            };

            // Returns null unless the overlap has positive area. Rectangles that only share an
            // edge also give null, so callers must handle null.
            return rect.Validate();
        }

        /// <summary>
        /// Gets the intersections between the rectangle and the argument for a capture window.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns>The new rectangle with the intersection area.</returns>
        public RectangleDouble IntersectWindow(RectangleDouble other)
        {
            // Same overlap as Intersect.
            var rect = new RectangleDouble()
            {
                Left = Math.Max(Left, other.Left),
                Top = Math.Max(Top, other.Top),
                Right = Math.Min(Right, other.Right),
                Bottom = Math.Min(Bottom, other.Bottom),
            };

            // Keeps zero-width or zero-height overlaps. Touching rectangles give a line, not null.
            // Null means the rectangles are strictly apart.
            return rect.ValidateWindow();
        }

        /// <summary>
        /// Determines whether the specified point lies in the rectangle.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <returns>True, if point lies in the rectangle. False, otherwise.</returns>
        public bool Intersects(PositionDouble point)
        {
            // Every bound is inclusive, so a point on the border counts as inside.
            return (point.X >= Left) && (point.X <= Right) && (point.Y >= Top) && (point.Y <= Bottom);
        }

        /// <summary>
        /// Normalizes the specified rectangle using the rectangle specified as refence.
        /// </summary>
        /// <param name="refe">The reference rectangle.</param>
        /// <returns>The normalized rectangle.</returns>
        public RectangleDouble Normalize(RectangleDouble refe)
        {
            // Divides by the reference's Width and Height only; the reference position is not
            // subtracted. For example, (50, 25, 100, 75) against a 200 x 100 reference gives
            // (0.25, 0.25, 0.5, 0.75). A zero-size reference gives infinities or NaN.
            return new RectangleDouble()
            {
                Left = (Left / refe.Width),
                Top = (Top / refe.Height),
                Right = (Right / refe.Width),
                Bottom = (Bottom / refe.Height)
            };
        }

        /// <summary>
        /// Offsets the rectangle by the specified position offset.
        /// </summary>
        /// <param name="offset">The position offset.</param>
        /// <returns>The offsetted rectangle.</returns>
        public RectangleDouble Offset(PositionDouble offset)
        {
            return new RectangleDouble()
            {
                Left = (Left + offset.X),
                Top = (Top + offset.Y),
                Right = (Right + offset.X),
                Bottom = (Bottom + offset.Y)
            };
        }

        /// <summary>
        /// Offsets rectangle by the specified rectangle offset.
        /// </summary>
        /// <param name="offset">The rectangle offset.</param>
        /// <returns>The offsetted rectangle.</returns>
        public RectangleDouble Offset(RectangleDouble offset)
        {
            // Only the offset rectangle's top-left corner is used. Its size is ignored.
            return Offset(offset.Position);
        }

        /// <summary>
        /// Offsets the rectangle by specified values.
        /// </summary>
        /// <param name="offsetX">The horizontal offset.</param>
        /// <param name="offsetY">The vertical offset.</param>
        /// <returns>The offsetted rectangle.</returns>
        public RectangleDouble Offset(double offsetX, double offsetY)
        {
            return new RectangleDouble()
            {
                Left = (Left + offsetX),
                Top = (Top + offsetY),
                Right = (Right + offsetX),
                Bottom = (Bottom + offsetY)
            };
        }

        /// <summary>
        /// Scales the rectangle with the specified scale values.
        /// </summary>
        /// <param name="scaleX">X scale.</param>
        /// <param name="scaleY">Y scale.</param>
        /// <returns>The scaled rectangle.</returns>
        public RectangleDouble Scale(double scaleX, double scaleY)
        {
            // Scales about the coordinate origin, not the rectangle's own corner. For example, (1,
            // 1, 2, 2) scaled by 2 gives (2, 2, 4, 4).
            return new RectangleDouble()
            {
                Left = (Left * scaleX),
                Top = (Top * scaleY),
                Right = (Right * scaleX),
                Bottom = (Bottom * scaleY)
            };
        }

        /// <summary>
        /// Scales rectangle with the specified size proportion.
        /// </summary>
        /// <param name="size">The size proportion.</param>
        /// <returns>The scaled rectangle.</returns>
        public RectangleDouble Scale(SizeDouble size)
        {
            return new RectangleDouble()
            {
                Left = (Left * size.Width),
                Top = (Top * size.Height),
                Right = (Right * size.Width),
                Bottom = (Bottom * size.Height)
            };
        }

        /// <summary>
        /// Scales rectangle with the specified rectangle proportion.
        /// </summary>
        /// <param name="rect">The rectangle proportion.</param>
        /// <returns>The scaled rectangle.</returns>
        public RectangleDouble Scale(RectangleDouble rect)
        {
            // Only the size of rect is used. Its position is ignored.
            return Scale(rect.Size);
        }

        /// <summary>
        /// Gets the union between the rectangle and the argument.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns>The new rectangle with the union area.</returns>
        public RectangleDouble Union(RectangleDouble other)
        {
            // Bounding box of both rectangles. A union with Empty stretches the result to include
            // (0, 0).
            return new RectangleDouble()
            {
                Left = Math.Min(Left, other.Left),
                Top = Math.Min(Top, other.Top),
                Bottom = Math.Max(Bottom, other.Bottom),
                Right = Math.Max(Right, other.Right),
            };
        }

        /// <summary>
        /// Validates the current instance rectangle.
        /// </summary>
        /// <returns>The validated rectangle.</returns>
        public RectangleDouble Validate()
        {
            // Requires strictly positive width and height. Returns this same instance, not a copy.
            if ((Width > 0) &&
                (Height > 0))
            {
                return this;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Validates the current instance rectangle for a capture window.
        /// </summary>
        /// <returns>The validated rectangle.</returns>
        public RectangleDouble ValidateWindow()
        {
            // Allows zero width or height. Only negative extents give null.
            if ((Width >= 0) &&
                (Height >= 0))
            {
                return this;
            }
            else
            {
                return null;
            }
        }
        #endregion //Methods

        #region Equality members
        /// <summary>
        /// Determines whether the specified <see cref="RectangleDouble" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="RectangleDouble" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as RectangleDouble);
        }

        /// <summary>
        /// Determines whether the specified <see cref="RectangleDouble" /> is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="RectangleDouble" /> to compare to this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="RectangleDouble" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(RectangleDouble other)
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

            // Requires the exact runtime type, so a subclass instance never equals a base
            // instance.
            if (GetType() != other.GetType())
            {
                return false;
            }

            // Compares edges exactly, with no tolerance. A NaN edge makes the rectangle unequal to
            // any other instance.
            return (Left == other.Left) &&
                (Top == other.Top) &&
                (Right == other.Right) &&
                (Bottom == other.Bottom);
        }
        #endregion //Equality members

        #region Object overrides
        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A hash code that represents the current <see cref="T:System.Object" />.</returns>
        public override int GetHashCode()
        {
            // Hashes the same four edges that Equals compares, so equal rectangles hash alike.
            var hb = new HashCodeBuilder();
            hb.Add(Left);
            hb.Add(Top);
            hb.Add(Right);
            hb.Add(Bottom);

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
            // No culture is given, so the current culture chooses the decimal separator.
            return string.Format(
                "({0}, {1}, {2}, {3})",
                Left, Top, Right, Bottom);
        }
        #endregion //Object overrides

        #region ICloneable
        /// <summary>
        /// Creates a deep copy of this instance.
        /// </summary>
        /// <returns>A deep copy of this instance.</returns>
        public virtual object DeepClone()
        {
            return new RectangleDouble()
            {
                Left = this.Left,
                Top = this.Top,
                Right = this.Right,
                Bottom = this.Bottom
            };
        }
        #endregion //ICloneable
    }
}
