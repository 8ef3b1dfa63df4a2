using ServiceStack;
using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace SV2.Types
{
	/// <summary>
	/// Configuration properties specific to RTP streaming.
	/// </summary>
	/// <remarks>
	/// Defaults are those documented in "7012542-xx Series Serial Communications Protocol, Revision 1_00" and are calculated on a per-instance basis in the constructor.
	/// </remarks>
	[Serializable]
	[DataContract]
	public class RTPSettings : StreamingProtocolSettingsBase, IEquatable<RTPSettings>, IDeepCloneable
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RTPSettings"/> class.
		/// </summary>
		public RTPSettings()
		{
			Protocol = StreamingProtocol.RTP;
			RoutingScheme = RoutingScheme.Multicast;
			MulticastAddress = "224.30.20.10";
			IPv6MulticastAddress = "ff05::30:20:10";
			// Unicast addresses start empty rather than null, and ToString shows them as "none".
			UnicastAddress = string.Empty;
			IPv6UnicastAddress = string.Empty;
			TimeToLive = 16;
			BasePortRangeToReserve = 4;
			Sdp = string.Empty;
		}

		#region Properties

		/// <summary>
		/// Gets or sets the routing scheme.
		/// </summary>
		/// <value>The routing scheme, which can be Unicast or Multicast.</value>
		/// <remarks>This is valid only for RTP streams.</remarks>
		[DataMember]
		public RoutingScheme RoutingScheme { get; set; }

		/// <summary>
		/// Gets or sets the multicast address.
		/// </summary>
		/// <value>The multicast address, which is used if And <see cref="RoutingScheme"/> is set to Multicast.</value>
		[DataMember]
		public string MulticastAddress { get; set; }

		/// <summary>
		/// Gets or sets the multicast address.
		/// </summary>
		/// <value>The multicast address, which is used if And <see cref="RoutingScheme"/> is set to Multicast.</value>
		[DataMember(IsRequired = false)]
		public string IPv6MulticastAddress { get; set; }

		/// <summary>
		/// Gets or sets the unicast address.
		/// </summary>
		/// <value>The unicast address, which is used if <see cref="RoutingScheme"/> is set to Unicast.</value>
		[DataMember]
		public string UnicastAddress { get; set; }

		/// <summary>
		/// Gets or sets the unicast address.
		/// </summary>
		/// <value>The unicast address, which is used if <see cref="RoutingScheme"/> is set to Unicast.</value>
		[DataMember(IsRequired = false)]
		public string IPv6UnicastAddress { get; set; }

		/// <summary>
		/// Gets or sets the multicast Time-To-Live.
		/// </summary>
		[DataMember]
		public int TimeToLive { get; set; }

		/// <summary>
		/// Gets or sets the session description protocol.
		/// </summary>
		[DataMember(IsRequired = false)]
		public string Sdp { get; set; }

		#endregion

		#region Equals/operators/hash

		public static bool operator ==(RTPSettings left, RTPSettings right)
		{
			if (ReferenceEquals(left, right))
			{
				return true;
			}

			if ((object)left == null || (object)right == null)
			{
				return false;
			}

			return left.Equals(right);
		}

		public static bool operator !=(RTPSettings left, RTPSettings right)
		{
			return !(left == right);
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as RTPSettings);
		}

		public bool Equals(RTPSettings other)
		{
			if ((object)other == null)
			{
				return false;
			}
			if (ReferenceEquals(this, other))
			{
				return true;
			}
			if (this.GetType() != other.GetType())
			{
				return false;
			}

			bool equal = base.Equals(other);
			// RoutingScheme, Sdp and TimeToLive must match for either scheme. A null Sdp equals
			// only another null Sdp.
			equal = equal && RoutingScheme == other.RoutingScheme && (Sdp == other.Sdp || (Sdp != null && Sdp.Equals(other.Sdp))) && TimeToLive == other.TimeToLive;

			// Only the address for the active routing scheme and IP family is compared, and the
			// family comes from this instance's IsNetworkInterfaceIPv6. The other three addresses
			// may differ while the instances still count as equal.
			if (equal && RoutingScheme == RoutingScheme.Multicast)
			{
				if (equal && IsNetworkInterfaceIPv6)
				{
					equal = IPv6MulticastAddress == other.IPv6MulticastAddress;
				}
				else
				{
					equal = MulticastAddress == other.MulticastAddress;
				}
			}
			else if (equal)
			{
				if (IsNetworkInterfaceIPv6)
				{
					equal = IPv6UnicastAddress == other.IPv6UnicastAddress;
				}
				else
				{
					equal = UnicastAddress == other.UnicastAddress;
				}
			}

			return equal;
		}

		public override int GetHashCode()
		{
			unchecked
			{
				// The hash uses the same fields as Equals and picks the same single address, so
				// instances that compare equal also hash equal.
				int hashCode = base.GetHashCode();
				hashCode = (hashCode << 2 | hashCode >> 30) + RoutingScheme.GetHashCode();
				hashCode = (hashCode << 2 | hashCode >> 30) + TimeToLive.GetHashCode();
				hashCode = (hashCode << 2 | hashCode >> 30) + (Sdp == null ? 0 : Sdp.GetHashCode());

				if (RoutingScheme == RoutingScheme.Multicast)
				{
					if (IsNetworkInterfaceIPv6)
					{
						hashCode = (hashCode << 2 | hashCode >> 30) + (IPv6MulticastAddress == null ? 0 : IPv6MulticastAddress.GetHashCode());
					}
					else
					{
						hashCode = (hashCode << 2 | hashCode >> 30) + (MulticastAddress == null ? 0 : MulticastAddress.GetHashCode());
					}
				}
				else
				{
					if (IsNetworkInterfaceIPv6)
					{
						hashCode = (hashCode << 2 | hashCode >> 30) + (IPv6UnicastAddress == null ? 0 : IPv6UnicastAddress.GetHashCode());
					}
					else
					{
						hashCode = (hashCode << 2 | hashCode >> 30) + (UnicastAddress == null ? 0 : UnicastAddress.GetHashCode());
					}
				}

				return hashCode;
			}
		}

		#endregion

		public override string ToString()
		{
			string baseStr = base.ToString() + string.Format(CultureInfo.InvariantCulture, " Routing scheme: {0}", RoutingScheme);

			// Only the address in use is printed. A blank or whitespace-only address shows as
			// "none".
			if (RoutingScheme == RoutingScheme.Multicast)
			{
				if (IsNetworkInterfaceIPv6)
				{
					baseStr += ", Multicast address = " + (string.IsNullOrWhiteSpace(IPv6MulticastAddress) ? "none" : IPv6MulticastAddress);
				}
				else
				{
					baseStr += ", Multicast address = " + (string.IsNullOrWhiteSpace(MulticastAddress) ? "none" : MulticastAddress);
				}
			}
			else
			{
				if (IsNetworkInterfaceIPv6)
				{
					baseStr += ", Unicast address = " + (string.IsNullOrWhiteSpace(IPv6UnicastAddress) ? "none" : IPv6UnicastAddress);
				}
				else
				{
					baseStr += ", Unicast address = " + (string.IsNullOrWhiteSpace(UnicastAddress) ? "none" : UnicastAddress);
				}
			}

			baseStr += ", TTL = " + TimeToLive.ToString();
			// Only whether Sdp is non-empty is reported, never its content.
			baseStr += (string.IsNullOrEmpty(Sdp) == true) ? ",Sdp not set" : "Sdp file is set";
			return baseStr;
		}

		#region Public methods

		public override string GetStreamURL(string unitAddress)
		{
			// This always throws, because RTP settings produce no stream URL from a unit address.
			throw new NotSupportedException();
		}

		public override object DeepClone()
		{
			return DeepClone(new RTPSettings());
		}
		#endregion

		#region Protected members

		protected RTPSettings DeepClone(RTPSettings obj)
		{
			if (obj == null) { return null; }

			// All fields are copied, including the addresses that Equals ignores under the current
			// scheme. A later change of scheme or IP family on the clone therefore finds the same
			// values.
			base.DeepClone(obj);

			obj.RoutingScheme = RoutingScheme;
			obj.MulticastAddress = MulticastAddress;
			obj.IPv6MulticastAddress = IPv6MulticastAddress;
			obj.UnicastAddress = UnicastAddress;
			obj.IPv6UnicastAddress = IPv6UnicastAddress;
			obj.TimeToLive = TimeToLive;
			obj.Sdp = Sdp;

			return obj;
		}
		#endregion
	}
}
