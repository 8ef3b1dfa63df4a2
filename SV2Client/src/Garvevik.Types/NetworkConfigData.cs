/*
 * Holds one network adapter's settings as a protobuf-net contract. It gives them value equality
 * over all thirteen properties, a matching hash, a labelled multi-line text dump and a
 * property-by-property copy. Equals, GetHashCode, ToString and DeepClone each list the same
 * properties, so a new property must be added to all four and given an unused ProtoMember tag.
 * DeepClone starts from the parameterless constructor's defaults and then overwrites every
 * property.
 */
using System;
using System.Linq;
using System.Text;
using ProtoBuf;


namespace Garvevik.Types
{
	[ProtoContract]
	public class NetworkConfigData : IEquatable<NetworkConfigData>, IDeepCloneable
	{
		#region Properties
		/// <summary>
		/// Tags 1 to 13 identify the fields in serialized data; renumbering or reusing a tag makes
		/// earlier serialized data land in the wrong property.
		/// </summary>
		[ProtoMember(1)]
		public string AdapterName { get; set; }
		[ProtoMember(2)]
		public string DnsName { get; set; }
		[ProtoMember(3)]
		public string MacAddress { get; set; }
		[ProtoMember(4)]
		public bool UseDhcp { get; set; }
		[ProtoMember(5)]
		public string Ipv4Address { get; set; }
		[ProtoMember(6)]
		public string Ipv4BroadcastAddress { get; set; }
		[ProtoMember(7)]
		public string Ipv4Gateway { get; set; }
		[ProtoMember(8)]
		public string Ipv4NetMask { get; set; }
		[ProtoMember(9)]
		public int Ipv4Metric { get; set; }
		[ProtoMember(10)]
		public string Ipv6Address { get; set; }
		[ProtoMember(11)]
		public string Ipv6NetMask { get; set; }
		[ProtoMember(12)]
		public string Ipv6Gateway { get; set; }
		[ProtoMember(13)]
		public NetworkLinkConfiguration NetworkLinkConfiguration { get; set; }
		#endregion

		#region Constructors
		public NetworkConfigData()
		{
			// Strings start empty rather than null, so two freshly built instances compare equal
			// and every string field contributes to the hash.
			this.AdapterName = string.Empty;
			this.DnsName = string.Empty;
			this.MacAddress = string.Empty;
			this.Ipv4Address = string.Empty;
			this.Ipv4BroadcastAddress = string.Empty;
			this.Ipv4Gateway = string.Empty;
			this.Ipv4NetMask = string.Empty;
			this.Ipv6Address = string.Empty;
			this.Ipv6NetMask = string.Empty;
			this.Ipv6Gateway = string.Empty;
			// UseDhcp and Ipv4Metric are left at false and 0.
			this.NetworkLinkConfiguration = NetworkLinkConfiguration.Automatic;
		}
		#endregion

		#region ToString() / Equals / GetHashCode()
		public static bool operator ==(NetworkConfigData left, NetworkConfigData right)
		{
			// Casting to object keeps the null test from calling this operator again. Two nulls
			// are equal, a null and a non-null are unequal without calling Equals, and otherwise
			// the typed Equals decides.
			return ((object)left == null ? (object)right == null : left.Equals(right));
		}

		public static bool operator !=(NetworkConfigData left, NetworkConfigData right)
		{
			return !(left == right);
		}

		public override bool Equals(object obj)
		{
			return this.Equals(obj as NetworkConfigData);
		}

		public bool Equals(NetworkConfigData other)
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
				// A derived instance therefore never equals a base instance even with identical
				// property values, which keeps Equals symmetric.
				return false;
			}

			// Return true if the fields match.
			return (this.AdapterName == other.AdapterName)
				&& (this.DnsName == other.DnsName)
				&& (this.MacAddress == other.MacAddress)
				&& (this.UseDhcp == other.UseDhcp)
				&& (this.Ipv4Address == other.Ipv4Address)
				&& (this.Ipv4BroadcastAddress == other.Ipv4BroadcastAddress)
				&& (this.Ipv4Gateway == other.Ipv4Gateway)
				&& (this.Ipv4NetMask == other.Ipv4NetMask)
				&& (this.Ipv4Metric == other.Ipv4Metric)
				&& (this.Ipv6Address == other.Ipv6Address)
				&& (this.Ipv6NetMask == other.Ipv6NetMask)
				&& (this.Ipv6Gateway == other.Ipv6Gateway)
				&& (this.NetworkLinkConfiguration == other.NetworkLinkConfiguration);
		}

		public override int GetHashCode()
		{
			// Starts at 17 and, for each property, multiplies by 23 and adds its hash, in the same
			// order Equals compares them. Null strings are skipped, which keeps equal instances
			// hashing equal because equal instances have the same null properties. Overflow wraps
			// in the default unchecked context.
			int hash = 17;

			// Maintain hash code multiplier.
			if (this.AdapterName != null)
				hash = (hash * 23) + this.AdapterName.GetHashCode(); ;
			if (this.DnsName != null)
				hash = (hash * 23) + this.DnsName.GetHashCode();
			if (this.MacAddress != null)
				hash = (hash * 23) + this.MacAddress.GetHashCode();
			hash = (hash * 23) + this.UseDhcp.GetHashCode(); ;
			if (this.Ipv4Address != null)
				hash = (hash * 23) + this.Ipv4Address.GetHashCode();
			if (this.Ipv4BroadcastAddress != null)
				hash = (hash * 23) + this.Ipv4BroadcastAddress.GetHashCode();
			if (this.Ipv4Gateway != null)
				hash = (hash * 23) + this.Ipv4Gateway.GetHashCode();
			if (this.Ipv4NetMask != null)
				hash = (hash * 23) + this.Ipv4NetMask.GetHashCode();
			hash = (hash * 23) + this.Ipv4Metric.GetHashCode();
			if (this.Ipv6Address != null)
				hash = (hash * 23) + this.Ipv6Address.GetHashCode();
			if (this.Ipv6NetMask != null)
				hash = (hash * 23) + this.Ipv6NetMask.GetHashCode();
			if (this.Ipv6Gateway != null)
				hash = (hash * 23) + this.Ipv6Gateway.GetHashCode();
			hash = (hash * 23) + this.NetworkLinkConfiguration.GetHashCode(); ;
			return hash;
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("AdapterName: ").AppendLine(this.AdapterName);
			sb.Append("DnsName: ").AppendLine(this.DnsName);
			sb.Append("MacAddress: ").AppendLine(this.MacAddress);
			sb.Append("UseDhcp: ").AppendLine(this.UseDhcp.ToString());
			sb.Append("Ipv4Address: ").AppendLine(this.Ipv4Address);
			sb.Append("Ipv4BroadcastAddress: ").AppendLine(this.Ipv4BroadcastAddress);
			sb.Append("Ipv4Gateway: ").AppendLine(this.Ipv4Gateway);
			sb.Append("Ipv4NetMask: ").AppendLine(this.Ipv4NetMask);
			sb.Append("Ipv4Metric: ").AppendLine(this.Ipv4Metric.ToString());
			sb.Append("Ipv6Address: ").AppendLine(this.Ipv6Address);
			sb.Append("Ipv6NetMask: ").AppendLine(this.Ipv6NetMask);
			sb.Append("Ipv6Gateway: ").AppendLine(this.Ipv6Gateway);
			// NetworkLinkConfiguration is printed under the label UseAutoNeg.
			sb.Append("UseAutoNeg: ").AppendLine(this.NetworkLinkConfiguration.ToString());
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
			// The fresh instance carries constructor defaults only until the protected overload
			// overwrites every property.
			return this.DeepClone(new NetworkConfigData());
		}

		/// <summary>
		/// Deep clones the specified obj.
		/// </summary>
		/// <param name="obj">The obj.</param>
		/// <returns>The clone</returns>
		protected NetworkConfigData DeepClone(NetworkConfigData obj)
		{
			// DeepClone() itself never passes null, so this branch is reached only by a derived
			// caller. Strings are immutable, so sharing their references still gives an
			// independent copy.
			if (obj == null) return null;
			obj.AdapterName = AdapterName;
			obj.DnsName = DnsName;
			obj.MacAddress = MacAddress;
			obj.UseDhcp = UseDhcp;
			obj.Ipv4Address = Ipv4Address;
			obj.Ipv4BroadcastAddress = Ipv4BroadcastAddress;
			obj.Ipv4Gateway = Ipv4Gateway;
			obj.Ipv4NetMask = Ipv4NetMask;
			obj.Ipv4Metric = Ipv4Metric;
			obj.Ipv6Address = Ipv6Address;
			obj.Ipv6NetMask = Ipv6NetMask;
			obj.Ipv6Gateway = Ipv6Gateway;
			obj.NetworkLinkConfiguration = NetworkLinkConfiguration;
			return obj;
		}

		#endregion
	}
}
