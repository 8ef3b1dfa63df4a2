/*
 * Gain and mute state for one input port, compared, hashed and cloned field by field.
 * DynamicSettings relies on this Equals and GetHashCode when it compares and hashes its input
 * array.
 */
using System;
using System.Runtime.Serialization;

namespace SV2.Types
{
    [Serializable]
    [DataContract]
	public class InputDynamicSettings
	{
		[DataMember]
		public int PortIndex { get; set; }

		[DataMember]
		public int Gain { get; set; }

		[DataMember]
		public bool Mute { get; set; }

		public static bool operator ==(InputDynamicSettings left, InputDynamicSettings right)
		{
			if (ReferenceEquals(left, right))
				return true;

			if (ReferenceEquals(left, null) || ReferenceEquals(right, null))
				return false;

			return left.Equals(right);
		}

		public static bool operator !=(InputDynamicSettings left, InputDynamicSettings right)
		{
			return !(left == right);
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as InputDynamicSettings);
		}

		public bool Equals(InputDynamicSettings other)
		{
			if (ReferenceEquals(other, null))
				return false;

			if (ReferenceEquals(this, other))
				return true;

			if (this.GetType() != other.GetType())
				return false;

			return PortIndex == other.PortIndex &&
			       Gain == other.Gain &&
				   Mute == other.Mute;
		}

		/// <summary>
		/// Worked example: PortIndex 1, Gain 5 and Mute true give 1, then (4 | 0) + 5 = 9, then (36
		/// | 0) + 1 = 37, because an int hashes to itself and true hashes to 1.
		/// </summary>
		public override int GetHashCode()
		{
			var hashCode = PortIndex.GetHashCode();
			hashCode = ((hashCode << 2) | (hashCode >> 30)) + Gain.GetHashCode();
			hashCode = ((hashCode << 2) | (hashCode >> 30)) + Mute.GetHashCode();
			return hashCode;
		}
	

		#region Implementation of ICloneable

		public virtual object DeepClone()
		{
			return DeepClone(new InputDynamicSettings());
		}

		/// <summary>
		/// Fills the supplied target and returns it, so a caller can reuse an existing instance.
		/// </summary>
		public InputDynamicSettings DeepClone(InputDynamicSettings obj)
		{
			obj.PortIndex = PortIndex;
			obj.Gain = Gain;
			obj.Mute = Mute;
			return obj;
		}


		#endregion
	}
}
