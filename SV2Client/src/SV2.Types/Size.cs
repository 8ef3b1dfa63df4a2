/*
 * Represents an integer width and height with value equality, area-based ordering and cloning. ==
 * and Equals match on both dimensions, while < and > compare only the product Width * Height.
 * Sizes with the same area are therefore neither less nor greater, even when they are unequal.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;

using ServiceStack;

namespace SV2.Types
{
	[Serializable]
	[DataContract]
	[Api(Description = "Integer size in 2-dimensional space.")]
	public class Size : IEquatable<Size>, IDeepCloneable
	{
		#region Properties

		[DataMember]
		[ApiMember(Name = "Width", Description = "Width in pixels.")]
		public int Width { get; set; }

		[DataMember]
		[ApiMember(Name = "Height", Description = "Height in pixels.")]
		public int Height { get; set; }

		#endregion

		#region Operators

		public static bool operator ==(Size left, Size right)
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

		public static bool operator !=(Size left, Size right)
		{
			return !(left == right);
		}

		/// <summary>
		/// Both operands must be non-null, because the areas are read directly. 4 x 6 &lt; 5 x 5 is
		/// true because 24 &lt; 25, while 2 x 3 against 3 x 2 gives false both ways.
		/// </summary>
		public static bool operator <(Size left, Size right)
		{
			return (left.Width * left.Height) < (right.Width * right.Height);
		}

		public static bool operator >(Size left, Size right)
		{
			return (left.Width * left.Height) > (right.Width * right.Height);
		}

		#endregion

		#region Methods

		#region object recipe methods

		public override bool Equals(object obj)
		{
			return Equals(obj as Size);
		}

		public bool Equals(Size other)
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

			return (Height == other.Height) && (Width == other.Width);
		}

		public override int GetHashCode()
		{
			// Starts from Height and mixes in Width, the reverse of the order ToString uses.
			int hash = Height.GetHashCode();

			hash = ((hash << 2) | (hash >> 30)) + Width.GetHashCode();

			return hash;
		}

		public override string ToString()
		{
			// Invariant culture fixes number formatting regardless of the current locale; Width
			// 640 and Height 480 give "640 x 480".
			return String.Format(CultureInfo.InvariantCulture, "{0} x {1}", Width, Height);
		}

		#endregion

		public virtual object DeepClone()
		{
			return new Size() { Width = Width, Height = Height };
		}

		#endregion
	}
}
