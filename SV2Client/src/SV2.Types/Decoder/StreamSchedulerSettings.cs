/*
 * Defines a settings type with no fields. Any two instances of the same runtime type are equal,
 * and the hash comes from the type alone. ToString returns an empty string, and DeepClone returns
 * a new empty instance through the protected overload.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using ServiceStack;

namespace SV2.Types.Decoder
{
	[Serializable][DataContract][Api(Description = "The StreamScheduler module settings.")]
	public class StreamSchedulerSettings : IEquatable<StreamSchedulerSettings>, IDeepCloneable
	{
		public StreamSchedulerSettings()
		{
		}

		#region instance IEquatable implementation

		public static bool operator ==(StreamSchedulerSettings left, StreamSchedulerSettings right) => ReferenceEquals(left, right) || left is object && left.Equals(right);

		public static bool operator !=(StreamSchedulerSettings left, StreamSchedulerSettings right) => !(left == right);

		public override bool Equals(object obj) => Equals(obj as StreamSchedulerSettings);

		/// <summary>
		/// There is no state to compare, so any non-null object of exactly the same runtime type
		/// returns true.
		/// </summary>
		public bool Equals(StreamSchedulerSettings other)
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
		/// Hashing the runtime type agrees with Equals, which also distinguishes instances only by
		/// their type.
		/// </summary>
		public override int GetHashCode() => GetType().GetHashCode();

		public override string ToString() => string.Empty;
		#endregion

		public virtual object DeepClone() => DeepClone(new StreamSchedulerSettings());

		/// <summary>
		/// There are no fields to copy, so the object passed in is returned as is, or null if it
		/// was null.
		/// </summary>
		protected StreamSchedulerSettings DeepClone(StreamSchedulerSettings obj)
		{
			if (obj == null)
				return null;
			return obj;
		}
	}
}
