using ServiceStack;
using System;
using System.Runtime.Serialization;
using System.Globalization;

namespace SV2.Types
{
	/// <summary>
	/// Configuration properties specific to RTSP streaming.
	/// </summary>
	[Serializable]
	[DataContract]
	public class RTSPSettings : StreamingProtocolSettingsBase, IEquatable<RTSPSettings>, IDeepCloneable
	{
		/// <summary>
		/// This is the RTSPPort default, and it is the port GetStreamURL puts in the URL until
		/// RTSPPort is changed.
		/// </summary>
		public const int DefaultRTSPPort = 3049;

		/// <summary>
		/// Initializes a new instance of the <see cref="RTSPSettings"/> class.
		/// </summary>
		public RTSPSettings()
		{
			Protocol = StreamingProtocol.RTSP;
			RTSPPort = DefaultRTSPPort;
			RoutingScheme = RoutingScheme.Multicast;
			MulticastAddress = "224.30.20.10";
			IPv6MulticastAddress = "ff05::30:20:10";
			MulticastTimeToLive = 16;
			BasePortRangeToReserve = 4;
		}


		#region Properties

		/// <summary>
		/// Gets or sets the RTSP port.
		/// </summary>
		[DataMember]
		public int RTSPPort { get; set; }

		/// <summary>
		/// Gets or sets the path suffix of the stream address.
		/// </summary>
		[DataMember]
		public string PathSuffix { get; set; }

		/// <summary>
		/// Gets or sets the routing scheme.
		/// </summary>
		/// <value>The routing scheme, which can be Unicast or Multicast.</value>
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
		/// Gets or sets the multicast Time-To-Live.
		/// </summary>
		[DataMember]
		public int MulticastTimeToLive { get; set; }

		/// <summary>
		/// Gets or sets the exclusivity of RTSP multicast.
		/// </summary>
		[DataMember]
		public bool IsMulticastExclusive { get; set; }

		/// <summary>
		/// Gets or sets the use of RTSP password authentication.
		/// </summary>
		[DataMember(IsRequired = false)]
		public bool UseAuthentication { get; set; }

		#endregion

		#region Equals/operators/hash

		public static bool operator ==(RTSPSettings left, RTSPSettings right)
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

		public static bool operator !=(RTSPSettings left, RTSPSettings right)
		{
			return !(left == right);
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as RTSPSettings);
		}

		public bool Equals(RTSPSettings other)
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
			// These fields count under either routing scheme.
			equal = equal && RoutingScheme == other.RoutingScheme && RTSPPort == other.RTSPPort && UseAuthentication == other.UseAuthentication &&
				PathSuffix == other.PathSuffix;

			// Multicast addresses, TTL and exclusivity count only under Multicast. In Unicast, two
			// instances that differ only there are equal. Both the IPv4 and IPv6 multicast
			// addresses are compared, whatever IsNetworkInterfaceIPv6 says.
			if (equal && RoutingScheme == RoutingScheme.Multicast)
			{
				equal = (MulticastAddress == other.MulticastAddress && IPv6MulticastAddress == other.IPv6MulticastAddress && MulticastTimeToLive == other.MulticastTimeToLive &&
					IsMulticastExclusive == other.IsMulticastExclusive);
			}

			return equal;
		}

		public override int GetHashCode()
		{
			unchecked
			{
				int hashCode = base.GetHashCode();
				hashCode = (hashCode << 2 | hashCode >> 30) + RTSPPort.GetHashCode();
				hashCode = (hashCode << 2 | hashCode >> 30) + (PathSuffix == null ? 0 : PathSuffix.GetHashCode());
				hashCode = (hashCode << 2 | hashCode >> 30) + RoutingScheme.GetHashCode();
				hashCode = (hashCode << 2 | hashCode >> 30) + UseAuthentication.GetHashCode();

				// Only one multicast address, picked by IsNetworkInterfaceIPv6, feeds the hash.
				// This stays consistent with Equals, because instances that match on both
				// addresses also match on either one.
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
					hashCode = (hashCode << 2 | hashCode >> 30) + MulticastTimeToLive.GetHashCode();
					hashCode = (hashCode << 2 | hashCode >> 30) + IsMulticastExclusive.GetHashCode();
				}
				else
				{
					// The Multicast branch shifts three times by two bits. Shifting by six here
					// keeps the earlier fields at the same bit offset in both branches.
					hashCode = hashCode << 6 | hashCode >> 26; // Rotate, in place of the 3 items above
				}

				return hashCode;
			}
		}

		#endregion

		public override string ToString()
		{
			string baseStr = base.ToString() + string.Format(CultureInfo.InvariantCulture,
				" RTSP Port: {0}, Path suffix = {1}, Routing scheme: {2}, Use authentication: {3}",
				RTSPPort, string.IsNullOrWhiteSpace(PathSuffix) ? "none" : PathSuffix, RoutingScheme, UseAuthentication.ToString());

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
				// TTL and exclusivity are printed only for Multicast, matching the fields Equals
				// compares.
				baseStr += ", Multicast TTL = " + MulticastTimeToLive.ToString();
				baseStr += ", Prevent unicast = " + IsMulticastExclusive.ToString();
			}
			return baseStr;
		}

		#region Public methods

		public override object DeepClone()
		{
			return DeepClone(new RTSPSettings());
		}

		/// <summary>
		/// Gets the output stream's URL.
		/// </summary>
		/// <param name="unitAddress">The IP address of the SV-2 transcoder.</param>
		/// <returns>The stream URL, or an empty string if no unit address is given.</returns>
		public override string GetStreamURL(string unitAddress)
		{
			// A null, empty or whitespace address yields an empty string instead of a URL.
			if (string.IsNullOrWhiteSpace(unitAddress) == false)
			{
				if (unitAddress.Contains(":"))
				{
					return "rtsp://[" + unitAddress + "]:" + RTSPPort.ToString() + "/" + PathSuffix;
				}
				else
				{
					return "rtsp://" + unitAddress + ":" + RTSPPort.ToString() + "/" + PathSuffix;
				}
			}

			return string.Empty;
		}

		#endregion

		#region Protected members

		protected RTSPSettings DeepClone(RTSPSettings obj)
		{
			if (obj == null) { return null; }

			// Base fields are copied first, then every field, including the multicast ones that
			// Equals ignores under Unicast.
			base.DeepClone(obj);
			obj.RoutingScheme = RoutingScheme;
			obj.RTSPPort = RTSPPort;
			obj.PathSuffix = PathSuffix;
			obj.MulticastAddress = MulticastAddress;
			obj.IPv6MulticastAddress = IPv6MulticastAddress;
			obj.MulticastTimeToLive = MulticastTimeToLive;
			obj.IsMulticastExclusive = IsMulticastExclusive;
			obj.UseAuthentication = UseAuthentication;

			return obj;
		}

		#endregion
	}
}
