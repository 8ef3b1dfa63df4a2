/*
 * Groups two boolean switches and six integer bounds, a minimum and a maximum each for I, P and B,
 * into a protobuf-net contract with value equality, a hash, text output and a copy. Equals,
 * GetHashCode, ToString and DeepClone each handle all eight properties. They list the integers
 * before the flags, even though the flags carry tags 1 and 2.
 */
using System;
using System.Linq;
using System.Text;
using ProtoBuf;

namespace Garvevik.Types
{
	[ProtoContract]
	public class RateControl : IEquatable<RateControl>, IDeepCloneable
	{
		#region Properties
		[ProtoMember(1)]
		public bool AllowFrameSkipping { get; set; }
		[ProtoMember(2)]
		public bool AllowFillingBits { get; set; }
		[ProtoMember(3)]
		public int QPMinI { get; set; }
		[ProtoMember(4)]
		public int QPMaxI { get; set; }
		[ProtoMember(5)]
		public int QPMinP { get; set; }
		[ProtoMember(6)]
		public int QPMaxP { get; set; }
		[ProtoMember(7)]
		public int QPMinB { get; set; }
		[ProtoMember(8)]
		public int QPMaxB { get; set; }
		#endregion

		#region Constructors
		/// <summary>
		/// Every property stays at zero or false, and nothing checks that a minimum does not exceed
		/// its maximum.
		/// </summary>
		public RateControl()
		{
			
		}
		#endregion

		#region ToString() / Equals / GetHashCode()

		public static bool operator ==(RateControl left, RateControl right)
		{
			// Two null references compare equal, and a null and a non-null compare unequal without
			// calling Equals.
			return ((object)left == null ? (object)right == null : left.Equals(right));
		}

		public static bool operator !=(RateControl left, RateControl right)
		{
			return !(left == right);
		}

		public override bool Equals(object obj)
		{
			return this.Equals(obj as RateControl);
		}

		public bool Equals(RateControl other)
		{
			// If parameter is null, return false.
			if (Object.ReferenceEquals(other, null))
			{
				return false;
			}

			// Optimization for a common success case.
			if (Object.ReferenceEquals(this, other))
			{
				return true;
			}

			// If run-time types are not exactly the same, return false.
			if (this.GetType() != other.GetType())
			{
				// Subclass and base instances never compare equal, whatever their property values.
				return false;
			}

			// Return true if the fields match.
			return	this.QPMinI == other.QPMinI
				&& this.QPMaxI == other.QPMaxI
				&& this.QPMinP==other.QPMinP
				&& this.QPMaxP==other.QPMaxP
				&& this.QPMinB==other.QPMinB
				&& this.QPMaxB==other.QPMaxB
				&& this.AllowFrameSkipping == other.AllowFrameSkipping
				&& this.AllowFillingBits == other.AllowFillingBits;
		}

		/// <summary>
		/// Folds all eight values into 17 with the multiplier 23, in the same order Equals compares
		/// them. With eight factors of 23 the product passes the int range and wraps in the default
		/// unchecked context, so even all-zero settings do not give the plain product, yet equal
		/// objects still hash equal.
		/// </summary>
		public override int GetHashCode()
		{
			// Maintain hash code multiplier.
			return ((((((((17 * 23) + this.QPMinI.GetHashCode()) * 23 + this.QPMaxI.GetHashCode()) * 23 + this.QPMinP.GetHashCode()) * 23 + 
				this.QPMaxP.GetHashCode()) * 23 + this.QPMinB.GetHashCode()) * 23 + this.QPMaxB.GetHashCode()) * 23 + 
				this.AllowFrameSkipping.GetHashCode()) * 23 + this.AllowFillingBits.GetHashCode();
			
		}

		/// <summary>
		/// Prints the integers first and the two flags last, one labelled line each.
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("QPMinI: ").AppendLine(this.QPMinI.ToString());
			sb.Append("QPMaxI: ").AppendLine(this.QPMaxI.ToString());
			sb.Append("QPMinP: ").AppendLine(this.QPMinP.ToString());
			sb.Append("QPMaxP: ").AppendLine(this.QPMaxP.ToString());
			sb.Append("QPMinB: ").AppendLine(this.QPMinB.ToString());
			sb.Append("QPMaxB: ").AppendLine(this.QPMaxB.ToString());
			sb.Append("AllowFrameSkipping: ").AppendLine(this.AllowFrameSkipping.ToString());
			sb.Append("AllowFillingBits: ").AppendLine(this.AllowFillingBits.ToString());
			return sb.ToString();
		}
		#endregion
		#region ICloneable Members

		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns>The clone</returns>
		public virtual object DeepClone()
		{
			return this.DeepClone(new RateControl());
		}

		/// <summary>
		/// Deep clones the specified obj.
		/// </summary>
		/// <param name="obj">The obj.</param>
		/// <returns>The clone</returns>
		protected RateControl DeepClone(RateControl obj)
		{
			// All properties are value types, so plain assignment gives a fully independent copy.
			if (obj == null) return null;
			obj.QPMinI = QPMinI;
			obj.QPMaxI = QPMaxI;
			obj.QPMinP = QPMinP;
			obj.QPMaxP = QPMaxP;
			obj.QPMinB = QPMinB;
			obj.QPMaxB = QPMaxB;
			obj.AllowFrameSkipping = AllowFrameSkipping;
			obj.AllowFillingBits = AllowFillingBits;
			return obj;
		}

		#endregion
	}
}
