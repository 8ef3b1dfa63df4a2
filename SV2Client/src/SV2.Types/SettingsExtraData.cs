/*
 * Holds three credential maps keyed by string, one of them marked obsolete but still kept.
 * Equality compares the maps entry by entry in enumeration order, and hashing folds every entry of
 * all three maps in that same order. Cloning builds new maps with the same key comparer and cloned
 * Credentials values. Null maps are allowed throughout: a null map equals only another null map,
 * adds nothing to the hash and clones to null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace SV2.Types
{
	[Serializable]
	[DataContract]
	public class SettingsExtraData : IEquatable<SettingsExtraData>, IDeepCloneable
	{
		#region Properties

		[DataMember]
		public Dictionary<string, Credentials> NetworkShareCredentials { get; set; } = new Dictionary<string, Credentials>();

		[DataMember(IsRequired = false)]
		[Obsolete("Use the " + nameof(StreamCredentials) + " property instead")]
		public Dictionary<string, Credentials> RtmpStreamCredentials { get; set; } = new Dictionary<string, Credentials>();

		[DataMember(IsRequired = false)]
		public Dictionary<string, Credentials> StreamCredentials { get; set; } = new Dictionary<string, Credentials>();
		#endregion

		#region Methods

		#region object recipe methods

		/// <summary>
		/// A null left side is decided by reference: two nulls give true, and a null left with a
		/// non-null right gives false.
		/// </summary>
		public static bool operator ==(SettingsExtraData left, SettingsExtraData right)
		{
			// Check for null on left side.
			if (Object.ReferenceEquals(left, null))
			{
				return Object.ReferenceEquals(right, null);
			}

			// Equals handles case of null on right side.
			return left.Equals(right);
		}

		public static bool operator !=(SettingsExtraData left, SettingsExtraData right)
		{
			return !(left == right);
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as SettingsExtraData);
		}

		public bool Equals(SettingsExtraData other)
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

			bool isEquals = false;
			if ((NetworkShareCredentials != null) && (other.NetworkShareCredentials != null))
			{
				// SequenceEqual compares KeyValuePair entries in enumeration order using their
				// default equality, so two maps holding the same entries in a different order can
				// compare unequal.
				isEquals = NetworkShareCredentials.SequenceEqual(other.NetworkShareCredentials);
			}
			else
			{
				isEquals = (NetworkShareCredentials == null) && (other.NetworkShareCredentials == null);
			}

			// Each later map is compared only while all earlier maps matched.
			if (isEquals)
			{
				if ((RtmpStreamCredentials != null) && (other.RtmpStreamCredentials != null))
				{
					isEquals = RtmpStreamCredentials.SequenceEqual(other.RtmpStreamCredentials);
				}
				else
				{
					isEquals = (RtmpStreamCredentials == null) && (other.RtmpStreamCredentials == null);
				}
			}

			if (isEquals)
			{
				if ((StreamCredentials != null) && (other.StreamCredentials != null))
				{
					isEquals = StreamCredentials.SequenceEqual(other.StreamCredentials);
				}
				else
				{
					isEquals = (StreamCredentials == null) && (other.StreamCredentials == null);
				}
			}

			return isEquals;
		}

		public override int GetHashCode()
		{
			// When all maps are null or empty, the hash stays 0. Each entry shifts the running
			// value left two bits, ORs in its top bits and adds the entry's hash.
			int hash = 0;

			if (NetworkShareCredentials != null)
			{
				foreach (KeyValuePair<string, Credentials> kvp in NetworkShareCredentials)
				{
					hash = ((hash << 2) | (hash >> 30)) + kvp.GetHashCode();
				}
			}

			if (RtmpStreamCredentials != null)
			{
				foreach (KeyValuePair<string, Credentials> kvp in RtmpStreamCredentials)
				{
					hash = ((hash << 2) | (hash >> 30)) + kvp.GetHashCode();
				}
			}

			if (StreamCredentials != null)
			{
				foreach (KeyValuePair<string, Credentials> kvp in StreamCredentials)
				{
					hash = ((hash << 2) | (hash >> 30)) + kvp.GetHashCode();
				}
			}

			return hash;
		}

		public virtual object DeepClone()
		{
			return DeepClone(new SettingsExtraData());
		}

		protected SettingsExtraData DeepClone(SettingsExtraData obj)
		{
			if (obj == null)
			{
				return null;
			}

			obj.NetworkShareCredentials = CloneCredentials(NetworkShareCredentials);
			obj.RtmpStreamCredentials = CloneCredentials(RtmpStreamCredentials);
			obj.StreamCredentials = CloneCredentials(StreamCredentials);

			return obj;
		}

		private static Dictionary<string, Credentials> CloneCredentials(Dictionary<string, Credentials> source)
		{
			if (source == null)
			{
				return null;
			}

			// Keeps the source's key comparer so lookups behave the same in the copy. Keys are
			// reused as they are, each non-null value is replaced by its DeepClone result, and
			// null values stay null.
			Dictionary<string, Credentials> result = new Dictionary<string, Credentials>(source.Comparer);
			foreach (KeyValuePair<string, Credentials> kvp in source)
			{
				result.Add(kvp.Key, kvp.Value?.DeepClone() as Credentials);
			}

			return result;
		}
		#endregion
		#endregion
	}
}
