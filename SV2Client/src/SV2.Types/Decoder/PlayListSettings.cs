/*
 * Defines a settings type with no fields, so any two instances of the same runtime type are equal,
 * hash alike through their type, print as an empty string and clone to a fresh empty instance.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using ServiceStack;

namespace SV2.Types.Decoder
{
	[Serializable][DataContract][Api(Description = "The PlayList module settings.")]
	public class PlayListSettings : IEquatable<PlayListSettings>, IDeepCloneable
	{
		public PlayListSettings()
		{
		}

		#region instance IEquatable implementation

		public static bool operator ==(PlayListSettings left, PlayListSettings right) => ReferenceEquals(left, right) || left is object && left.Equals(right);

		public static bool operator !=(PlayListSettings left, PlayListSettings right) => !(left == right);

		public override bool Equals(object obj) => Equals(obj as PlayListSettings);

		/// <summary>
		/// There is nothing to compare beyond the runtime type, so any non-null object of the same
		/// type returns true.
		/// </summary>
		public bool Equals(PlayListSettings other)
		{
			if (other is null)
				return false;
			if (ReferenceEquals(this, other))
				return true;
			if (GetType() != other.GetType())
				return false;
			return true;
		}

		/// <summary>
		/// Hashing only the runtime type keeps the hash consistent with Equals, which also depends
		/// only on the type.
		/// </summary>
		public override int GetHashCode() => GetType().GetHashCode();

		public override string ToString() => string.Empty;
		#endregion

		public virtual object DeepClone() => DeepClone(new PlayListSettings());

		/// <summary>
		/// No fields are copied, so the given object is returned unchanged, or null if it was null.
		/// </summary>
		protected PlayListSettings DeepClone(PlayListSettings obj)
		{
			if (obj == null)
				return null;
			return obj;
		}
	}
}
