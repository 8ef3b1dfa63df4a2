/*
 * Carries four integer picture adjustments, Hue, Brightness, Contrast and Saturation, as a
 * protobuf-net contract with value equality, a hash, text output and a copy. Every method here
 * handles all four properties, so a new property has to be added to Equals, GetHashCode, ToString
 * and DeepClone alike.
 */
using System;
using System.Linq;
using System.Text;
using ProtoBuf;

namespace Garvevik.Types
{
	[ProtoContract]
	public class ProcampsData : IEquatable<ProcampsData>, IDeepCloneable
	{
		#region Properties
		/// <summary>
		/// Tag order puts Hue first, although the constructor, Equals and ToString begin with
		/// Brightness. Only the tag numbers decide the serialized layout.
		/// </summary>
		[ProtoMember(1)]
		public int Hue { get; set; }
		[ProtoMember(2)]
		public int Brightness { get; set; }
		[ProtoMember(3)]
		public int Contrast { get; set; }
		[ProtoMember(4)]
		public int Saturation { get; set; }
		#endregion

		#region Constructors
		public ProcampsData()
		{
		}

		/// <summary>
		/// Arguments run brightness, contrast, saturation, hue, so passing them in tag order would
		/// put each value into the wrong property without any error.
		/// </summary>
		public ProcampsData(int brightness, int contrast, int saturation, int hue)
		{
			this.Brightness = brightness;
			this.Contrast = contrast;
			this.Saturation = saturation;
			this.Hue = hue;
		}
		#endregion

		#region ToString() / Equals / GetHashCode()

		public static bool operator ==(ProcampsData left, ProcampsData right)
		{
			return ((object)left == null ? (object)right == null : left.Equals(right));
		}

		public static bool operator !=(ProcampsData left, ProcampsData right)
		{
			return !(left == right);
		}

		public override bool Equals(object obj)
		{
			return this.Equals(obj as ProcampsData);
		}

		public bool Equals(ProcampsData other)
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
				return false;
			}

			// Return true if the fields match.
			return this.Brightness == other.Brightness
				&& this.Contrast == other.Contrast
				&& this.Saturation == other.Saturation
				&& this.Hue == other.Hue;
		}

		/// <summary>
		/// Brightness is multiplied by 23 three more times than Hue. With all four values zero the
		/// result is 391 × 23 × 23 × 23 = 4,757,297, and setting Brightness to 1 adds 12,167 to
		/// give 4,769,464.
		/// </summary>
		public override int GetHashCode()
		{
			// Maintain hash code multiplier.
			return ((((17 * 23) + this.Brightness.GetHashCode()) * 23 + this.Contrast.GetHashCode()) * 23 + this.Saturation.GetHashCode()) * 23 + this.Hue.GetHashCode();
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("Brightness: ").AppendLine(this.Brightness.ToString());
			sb.Append("Contrast: ").AppendLine(this.Contrast.ToString());
			sb.Append("Saturation: ").AppendLine(this.Saturation.ToString());
			sb.Append("Hue: ").AppendLine(this.Hue.ToString());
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
			return this.DeepClone(new ProcampsData());
		}

		/// <summary>
		/// Deep clones the specified obj.
		/// </summary>
		/// <param name="obj">The obj.</param>
		/// <returns>The clone</returns>
		protected ProcampsData DeepClone(ProcampsData obj)
		{
			// DeepClone() always passes a new instance, so a null argument can only come from a
			// derived type's call.
			if (obj == null) return null;
			obj.Brightness = Brightness;
			obj.Contrast = Contrast;
			obj.Saturation = Saturation;
			obj.Hue = Hue;
			return obj;
		}

		#endregion
	}
}
