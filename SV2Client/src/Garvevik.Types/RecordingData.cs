/*
 * Describes a recording setup as a protobuf-net contract with value equality, a hash, text output
 * and a copy. It covers an on/off switch, BaseName and Path, MaxFileDuration, and an optional
 * delayed start with its own duration. DelayedStartTime is the only non-string reference member,
 * and DeepClone copies it through its own DeepClone rather than sharing it. Equals, GetHashCode,
 * ToString and DeepClone each cover all seven properties, so additions belong in all four.
 */
using System;
using System.Linq;
using System.Text;
using ProtoBuf;

namespace Garvevik.Types
{
	[ProtoContract]
	public class RecordingData : IEquatable<RecordingData>, IDeepCloneable
	{
		#region Properties
		[ProtoMember(1)]
		public bool Enable { get; set; }
		[ProtoMember(2)]
		public string BaseName { get; set; }
		[ProtoMember(3)]
		public string Path { get; set; }
		[ProtoMember(4)]
		public bool IsDelayed { get; set; }
		/// <summary>
		/// Tag 5 holds a nested SystemTime message that stays null unless something sets it.
		/// </summary>
		[ProtoMember(5)]
		public SystemTime DelayedStartTime { get; set; }
		[ProtoMember(6)]
		public int DelayedDuration { get; set; }
		[ProtoMember(7)]
		public int MaxFileDuration { get; set; }
		#endregion

		#region Constructors
		public RecordingData()
		{
			this.BaseName = string.Empty;
			this.Path = string.Empty;
			// DelayedDuration starts at 60, while MaxFileDuration stays 0 and Enable and IsDelayed
			// stay false.
			this.DelayedDuration = 60;
		}
		#endregion

		#region ToString() / Equals / GetHashCode()

		public static bool operator ==(RecordingData left, RecordingData right)
		{
			return ((object)left == null ? (object)right == null : left.Equals(right));
		}

		public static bool operator !=(RecordingData left, RecordingData right)
		{
			return !(left == right);
		}

		public override bool Equals(object obj)
		{
			return this.Equals(obj as RecordingData);
		}

		/// <summary>
		/// DelayedStartTime is compared with SystemTime's == operator. Whether two separate but
		/// identical start times count as equal therefore depends on that type.
		/// </summary>
		public bool Equals(RecordingData other)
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
			return (this.Enable == other.Enable)
				&& (this.BaseName == other.BaseName)
				&& (this.MaxFileDuration == other.MaxFileDuration)
				&& (this.Path == other.Path)
				&& (this.IsDelayed == other.IsDelayed)
				&& (this.DelayedStartTime == other.DelayedStartTime)
				&& (this.DelayedDuration == other.DelayedDuration);
		}

		public override int GetHashCode()
		{
			// Hashes in the same order as Equals compares. A null BaseName, Path or
			// DelayedStartTime adds nothing, so such an instance still hashes the same as an equal
			// one.
			int hash = 17;

			// Maintain hash code multiplier.
			hash = (hash * 23) + this.Enable.GetHashCode(); ;
			if (this.BaseName != null)
				hash = (hash * 23) + this.BaseName.GetHashCode();
			hash = (hash * 23) + this.MaxFileDuration.GetHashCode();
			if (this.Path != null)
				hash = (hash * 23) + this.Path.GetHashCode();
			hash = (hash * 23) + this.IsDelayed.GetHashCode(); ;
			if (this.DelayedStartTime != null)
				hash = (hash * 23) + this.DelayedStartTime.GetHashCode();
			hash = (hash * 23) + this.DelayedDuration.GetHashCode(); ;
			return hash;
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("Enable: ").AppendLine(this.Enable.ToString());
			sb.Append("BaseName: ").AppendLine(this.BaseName);
			sb.Append("MaxFileDuration: ").AppendLine(this.MaxFileDuration.ToString());
			sb.Append("Path: ").AppendLine(this.Path);
			sb.Append("Delayed: ").AppendLine(this.IsDelayed.ToString());
			// A null start time prints as None instead of an empty value.
			sb.Append("DelayedStartTime: ").AppendLine(this.DelayedStartTime!=null?DelayedStartTime.ToString():"None");
			sb.Append("DelayedDuration: ").AppendLine(this.DelayedDuration.ToString());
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
			return this.DeepClone(new RecordingData());
		}

		/// <summary>
		/// Deep clones the specified obj.
		/// </summary>
		/// <param name="obj">The obj.</param>
		/// <returns>The clone</returns>
		protected RecordingData DeepClone(RecordingData obj)
		{
			if (obj == null) return null;
			obj.Enable = Enable;
			obj.BaseName = BaseName;
			obj.MaxFileDuration = MaxFileDuration;
			obj.Path = Path;
			obj.IsDelayed = IsDelayed;
			// Copied through SystemTime's DeepClone instead of sharing the reference, and a null
			// start time stays null.
			obj.DelayedStartTime = DelayedStartTime != null ? (DelayedStartTime.DeepClone() as SystemTime) : null;
			obj.DelayedDuration = DelayedDuration;
			return obj;
		}

		#endregion
	}
}
