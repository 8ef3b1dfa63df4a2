/*
 * Represents an integer rectangle by its four edge coordinates, with value equality, cloning and
 * helpers that derive the top-left Position and the Size from the edges. Equality, hashing and
 * ToString all use Left, Top, Right and Bottom in that order. Width and height are plain
 * differences of the edges and are never normalized, so they become negative when Right is less
 * than Left or Bottom is less than Top.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;

using ServiceStack;

namespace SV2.Types
{
	[Serializable]
	[DataContract]
	[Api(Description = "An integer rectangle in 2-dimensional space.")]
	public class Rectangle : IEquatable<Rectangle>, IDeepCloneable
	{
		#region Members

		/// <summary>
		/// Created once when the type is initialized, with all edges at 0; the Empty property
		/// returns this same instance on every call.
		/// </summary>
		private static Rectangle empty = new Rectangle();

		#endregion

		#region Properties

		public static Rectangle Empty
		{
			get
			{
				return empty;
			}
		}

		[DataMember]
		[ApiMember(Name = "Left", Description = "The left edge coordinate of the rectangle.")]
		public int Left { get; set; }

		[DataMember]
		[ApiMember(Name = "Top", Description = "The top edge coordinate of the rectangle.")]
		public int Top { get; set; }

		[DataMember]
		[ApiMember(Name = "Right", Description = "The right edge coordinate of the rectangle.")]
		public int Right { get; set; }

		[DataMember]
		[ApiMember(Name = "Bottom", Description = "The bottom edge coordinate of the rectangle.")]
		public int Bottom { get; set; }

		#endregion

		#region Operators

		public static bool operator ==(Rectangle left, Rectangle right)
		{
			// Check for same reference.
			if (Object.ReferenceEquals(left, right))
			{
				return true;
			}

			// Check for null on either side.
			if (Object.ReferenceEquals(left, null) || Object.ReferenceEquals(right, null))
			{
				return false;
			}

			return left.Equals(right);
		}

		public static bool operator !=(Rectangle left, Rectangle right)
		{
			return !(left == right);
		}

		#endregion

		#region Methods

		#region object recipe methods

		public override bool Equals(object obj)
		{
			return Equals(obj as Rectangle);
		}

		public bool Equals(Rectangle other)
		{
			// Check for null on RHS.
			if (Object.ReferenceEquals(other, null))
			{
				return false;
			}

			// Check for same reference.
			if (Object.ReferenceEquals(this, other))
			{
				return true;
			}

			// Check for same type.
			if (GetType() != other.GetType())
			{
				return false;
			}

			return (Left == other.Left) && (Top == other.Top) && (Right == other.Right) && (Bottom == other.Bottom);
		}

		public override int GetHashCode()
		{
			int hash = Left.GetHashCode();

			hash = ((hash << 2) | (hash >> 30)) + Top.GetHashCode();
			hash = ((hash << 2) | (hash >> 30)) + Right.GetHashCode();
			hash = ((hash << 2) | (hash >> 30)) + Bottom.GetHashCode();

			return hash;
		}

		public override string ToString()
		{
			return String.Format(CultureInfo.InvariantCulture, "({0}, {1}) - ({2}, {3})", Left, Top, Right, Bottom);
		}

		#endregion

		public virtual object DeepClone()
		{
			return new Rectangle() { Left = Left, Top = Top, Right = Right, Bottom = Bottom };
		}

		/// <summary>
		/// Returns a new Position, so changing it does not move the rectangle.
		/// </summary>
		public Position GetTopLeft()
		{
			return new Position() { X = Left, Y = Top };
		}

		/// <summary>
		/// For example, Left 10, Top 20, Right 110, Bottom 70 gives Width 100 and Height 50;
		/// GetWidth and GetHeight compute the same differences separately.
		/// </summary>
		public Size GetSize()
		{
			return new Size() { Width = Right - Left, Height = Bottom - Top };
		}

		public int GetWidth()
		{
			return Right - Left;
		}

		public int GetHeight()
		{
			return Bottom - Top;
		}

		/// <summary>
		/// Zeroes all four edges in place, leaving a rectangle that compares equal to Empty.
		/// </summary>
		public void MakeEmpty()
		{
			Left = Top = Right = Bottom = 0;
		}

		#endregion
	}
}
