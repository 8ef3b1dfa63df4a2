/*
 * Gives equality and cloning to a settings type with no data members. Two instances are equal when
 * both are non-null and of the same runtime type. A deep clone is a fresh instance.
 */
using System;
using System.Runtime.Serialization;

using ServiceStack;
using SV2.Types.Utilities;

namespace SV2.Types
{
	[Serializable]
	[DataContract]
	[Api(Description = "Ethernet interface settings.")]
	public class EthernetInterface : IEquatable<EthernetInterface>, IDeepCloneable
	{
		#region Operators

		public static bool operator ==(EthernetInterface left, EthernetInterface right)
		{
			if (Object.ReferenceEquals(left, right))
			{
				return true;
			}

			if (Object.ReferenceEquals(left, null) || Object.ReferenceEquals(right, null))
			{
				return false;
			}

			return left.Equals(right);
		}

		public static bool operator !=(EthernetInterface left, EthernetInterface right)
		{
			return !(left == right);
		}

		#endregion

		#region Methods

		public override bool Equals(object obj)
		{
			return Equals(obj as EthernetInterface);
		}

		public bool Equals(EthernetInterface other)
		{
			// With no members to compare, only the runtime type can differ, so a derived instance
			// never equals a base one.
			return !Object.ReferenceEquals(other, null) && GetType() == other.GetType();
		}

		public override int GetHashCode()
		{
			// The hash comes from an empty HashCodeBuilder, converted implicitly to int.
			return new HashCodeBuilder();
		}

		public virtual object DeepClone()
		{
			return new EthernetInterface();
		}

		#endregion
	}
}
