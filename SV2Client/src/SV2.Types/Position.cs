/*
 * Holds an integer X/Y pair that serializes through DataContract and ServiceStack API metadata and
 * compares by value. The == operator settles same-reference and null cases and hands the rest to
 * Equals(Position), which also rejects a derived type. GetHashCode mixes the same two coordinates,
 * so equal positions hash alike, and DeepClone copies both into a new instance.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;

using ServiceStack;

namespace SV2.Types
{
	[Serializable]
	[DataContract]
	[Api(Description = "An integer position in 2-dimensional space.")]
	public class Position : IEquatable<Position>, IDeepCloneable
	{
		#region Properties

		[DataMember]
		[ApiMember(Name = "X", Description = "The Position on the X axis.", IsRequired = true)]
		public int X { get; set; }

		[DataMember]
		[ApiMember(Name = "Y", Description = "The Position on the Y axis.", IsRequired = true)]
		public int Y { get; set; }

		#endregion

		#region Operators

		public static bool operator ==(Position left, Position right)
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

		public static bool operator !=(Position left, Position right)
		{
			return !(left == right);
		}

		#endregion

		#region Methods

		#region object recipe methods

		public override bool Equals(object obj)
		{
			return Equals(obj as Position);
		}

		/// <summary>
		/// Returns false for null and true for the same reference. A subclass instance never equals
		/// a Position, even with equal coordinates, because the runtime types must match.
		/// </summary>
		public bool Equals(Position other)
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

			return (X == other.X) && (Y == other.Y);
		}

		public override int GetHashCode()
		{
			int hash = X.GetHashCode();

			// Shifts the running value left two bits, ORs in its top bits and adds Y's hash in
			// unchecked int arithmetic; for X=3, Y=5 this gives (12 | 0) + 5 = 17.
			hash = ((hash << 2) | (hash >> 30)) + Y.GetHashCode();

			return hash;
		}

		public override string ToString()
		{
			return String.Format(CultureInfo.InvariantCulture, "({0}, {1})", X, Y);
		}

		#endregion

		public virtual object DeepClone()
		{
			return new Position() { X = X, Y = Y };
		}

		#endregion
	}
}
