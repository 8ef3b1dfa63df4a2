using System;
using System.Linq;
using System.Text;
using ProtoBuf;

namespace Garvevik.Types
{
	[ProtoContract]
	public class NetworkStatus : IEquatable<NetworkStatus>, IDeepCloneable
	{
		#region Properties
		[ProtoMember(1)]
		public bool LinkStatus { get; set; }
		[ProtoMember(2)]
		public int Speed { get; set; }
		[ProtoMember(3)]
		public NetworkDuplex Duplex { get; set; }
		#endregion

		#region Constructors
		/// <summary>
		/// Duplex starts as Unknown. LinkStatus and Speed start as false and 0.
		/// </summary>
		public NetworkStatus()
		{
			this.LinkStatus = false;
			this.Speed = 0;
			this.Duplex = NetworkDuplex.Unknown;
		}

		public NetworkStatus(bool status,int speed, NetworkDuplex duplex)
		{
			this.LinkStatus = status;
			this.Speed = speed;
			this.Duplex = duplex;
		}
		#endregion

		#region ToString() / Equals / GetHashCode()

		public static bool operator ==(NetworkStatus left, NetworkStatus right)
		{
			return ((object)left == null ? (object)right == null : left.Equals(right));
		}

		public static bool operator !=(NetworkStatus left, NetworkStatus right)
		{
			return !(left == right);
		}

		public override bool Equals(object obj)
		{
			return this.Equals(obj as NetworkStatus);
		}

		public bool Equals(NetworkStatus other)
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
			return this.LinkStatus == other.LinkStatus
				&& this.Speed == other.Speed
				&& this.Duplex == other.Duplex;
		}

		/// <summary>
		/// Example with LinkStatus true (hash 1) and Speed 100: ((391 + 1) * 23 + 100) * 23 =
		/// 209668, plus the Duplex hash. Keep the fields in step with Equals.
		/// </summary>
		public override int GetHashCode()
		{
			// Maintain hash code multiplier.
			return ((((17 * 23) + this.LinkStatus.GetHashCode()) * 23 + this.Speed.GetHashCode()) * 23 + this.Duplex.GetHashCode());
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("Link Status: ").AppendLine(this.LinkStatus.ToString());
			sb.Append("Speed: ").AppendLine(this.Speed.ToString());
			sb.Append("Duplex: ").AppendLine(this.Duplex.ToString());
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
			return this.DeepClone(new NetworkStatus());
		}

		/// <summary>
		/// Deep clones the specified obj.
		/// </summary>
		/// <param name="obj">The obj.</param>
		/// <returns>The clone</returns>
		protected NetworkStatus DeepClone(NetworkStatus obj)
		{
			// A null target yields null instead of throwing.
			if (obj == null) return null;
			obj.LinkStatus = LinkStatus;
			obj.Speed = Speed;
			obj.Duplex = Duplex;
			return obj;
		}

		#endregion
	}
}
