using System;
using System.Runtime.Serialization;

using ServiceStack;
using SV2.Types.Utilities;

namespace SV2.Types
{
	[Serializable]
	[DataContract]
	[Api(Description = "General information about the overall Sv2 status.")]
	public class General : IEquatable<General>, IDeepCloneable
	{
		#region Operators

		public static bool operator ==(General left, General right)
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

		public static bool operator !=(General left, General right)
		{
			return !(left == right);
		}

		#endregion

		#region Methods

		public override bool Equals(object obj)
		{
			return Equals(obj as General);
		}

		public bool Equals(General other)
		{
			return !Object.ReferenceEquals(other, null) && GetType() == other.GetType();
		}

		public override int GetHashCode()
		{
			return new HashCodeBuilder();
		}

		public virtual object DeepClone()
		{
			return new General();
		}

		#endregion
	}
}
