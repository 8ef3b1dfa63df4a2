using System;
using System.Linq;
using System.Text;
using ProtoBuf;

namespace Garvevik.Types
{
	[ProtoContract]
	public class NetworkTimeProtocolData : IEquatable<NetworkTimeProtocolData>, IDeepCloneable
	{
		#region Properties
		[ProtoMember(1)]
		public bool Enable { get; set; }
		[ProtoMember(2)]
		public string ServerAddress { get; set; }
		#endregion

		#region Constructors
		/// <summary>
		/// Enable keeps its default of false, so a new instance is disabled and has an empty
		/// server.
		/// </summary>
		public NetworkTimeProtocolData()
		{
			this.ServerAddress = string.Empty;
		}
		#endregion

		#region ToString() / Equals / GetHashCode()

		public static bool operator ==(NetworkTimeProtocolData left, NetworkTimeProtocolData right)
		{
			return ((object)left == null ? (object)right == null : left.Equals(right));
		}

		public static bool operator !=(NetworkTimeProtocolData left, NetworkTimeProtocolData right)
		{
			return !(left == right);
		}

		public override bool Equals(object obj)
		{
			return this.Equals(obj as NetworkTimeProtocolData);
		}

		/// <summary>
		/// ServerAddress compares ordinally and case-sensitively, so names that differ only in case
		/// are unequal.
		/// </summary>
		public bool Equals(NetworkTimeProtocolData other)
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
			return this.Enable == other.Enable
				&& this.ServerAddress == other.ServerAddress;
		}

		public override int GetHashCode()
		{
			int hash = 17;

			// Maintain hash code multiplier.
			hash = (hash * 23) + this.Enable.GetHashCode();
			// Null and empty both skip this step and hash the same, though Equals tells them
			// apart. That is allowed, since only equal objects must share a hash.
			if (!string.IsNullOrEmpty(this.ServerAddress))
				hash = (hash * 23) + this.ServerAddress.GetHashCode();
			return hash;
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("Enable: ").AppendLine(this.Enable.ToString());
			sb.Append("Server: ").AppendLine(this.ServerAddress);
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
			return this.DeepClone(new NetworkTimeProtocolData());
		}

		/// <summary>
		/// Deep clones the specified obj.
		/// </summary>
		/// <param name="obj">The obj.</param>
		/// <returns>The clone</returns>
		protected NetworkTimeProtocolData DeepClone(NetworkTimeProtocolData obj)
		{
			if (obj == null) return null;
			obj.Enable = Enable;
			obj.ServerAddress = ServerAddress;
			return obj;
		}

		#endregion
	}
}
