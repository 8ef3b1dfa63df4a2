/*
 * Volume and mute state for one output port, compared, hashed and cloned field by field.
 * DynamicSettings uses this Equals and GetHashCode for its output array.
 */
using System;
using System.Runtime.Serialization;

namespace SV2.Types
{
    [Serializable]
    [DataContract]
	public class OutputDynamicSettings
	{
		[DataMember]
		public int PortIndex { get; set; }

		[DataMember]
		public int Volume { get; set; }

		[DataMember]
		public bool Mute { get; set; }

		public static bool operator ==(OutputDynamicSettings left, OutputDynamicSettings right)
		{
			if (ReferenceEquals(left, right))
				return true;

			if (ReferenceEquals(left, null) || ReferenceEquals(right, null))
				return false;

			return left.Equals(right);
		}

		public static bool operator !=(OutputDynamicSettings left, OutputDynamicSettings right)
		{
			return !(left == right);
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as OutputDynamicSettings);
		}

		public bool Equals(OutputDynamicSettings other)
		{
			if (ReferenceEquals(other, null))
				return false;

			if (ReferenceEquals(this, other))
				return true;

			if (this.GetType() != other.GetType())
				return false;

			return PortIndex == other.PortIndex &&
			       Mute == other.Mute &&
				   Volume == other.Volume;
		}

		/// <summary>
		/// Worked example: PortIndex 2, Volume 10 and Mute false give 2, then (8 | 0) + 10 = 18,
		/// then (72 | 0) + 0 = 72.
		/// </summary>
		public override int GetHashCode()
		{
			var hashCode = PortIndex.GetHashCode();
			hashCode = ((hashCode << 2) | (hashCode >> 30)) + Volume.GetHashCode();
			hashCode = ((hashCode << 2) | (hashCode >> 30)) + Mute.GetHashCode();
			return hashCode;
		}
	

		#region Implementation of ICloneable

		public virtual object DeepClone()
		{
			return DeepClone(new OutputDynamicSettings());
		}

		/// <summary>
		/// Fills the supplied target and returns it, so a caller can reuse an existing instance.
		/// </summary>
		public OutputDynamicSettings DeepClone(OutputDynamicSettings obj)
		{
			obj.PortIndex = PortIndex;
			obj.Volume = Volume;
			obj.Mute = Mute;
			return obj;
		}


		#endregion
	}
}
