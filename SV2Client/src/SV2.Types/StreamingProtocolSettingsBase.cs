using System;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;

namespace SV2.Types
{
	/// <summary>
	/// Base class for protocol-specific setting such as multicast address, routing scheme, etc.
	/// </summary>
	[Serializable]
	[DataContract]
	public abstract class StreamingProtocolSettingsBase : IEquatable<StreamingProtocolSettingsBase>, IDeepCloneable
	{
		/// <summary>
		/// Protocol is left at its enum default for the concrete subclass to set. A
		/// BasePortRangeToReserve of 1 means only BasePort itself is reserved.
		/// </summary>
		protected StreamingProtocolSettingsBase()
		{
			BasePort = 15000;
			BasePortRangeToReserve = 1; // default
			UserAction = UserAction.Start;
			NetworkInterface = NetworkInterfaceId.Lan1;
			FriendlyName = string.Empty;
			StreamSourceAddress = string.Empty;
			IsNetworkInterfaceIPv6 = false;
			IpTos = 0;
		}

		#region Properties

		/// <summary>
		/// Streaming protocol.
		/// </summary>
		[DataMember]
		public StreamingProtocol Protocol { get; set; }

		/// <summary>
		/// User action to start and stop streaming.
		/// </summary>
		[DataMember]
		public UserAction UserAction { get; set; }

		/// <summary>
		/// Action button ID (used when <see cref="UserAction"/> == Button).
		/// </summary>
		[DataMember(IsRequired = false)]
		public ActionButtonID ActionButtonID { get; set; } = ActionButtonID.None;

		/// <summary>
		/// Base UDP port.
		/// </summary>
		[DataMember]
		public int BasePort { get; set; }

		/// <summary>
		/// Number of base ports to reserve for sub-streams (Set only by subclasses). Port ranges on Linux are limited and a range must be reserved if we're using more than one UDP
		/// port for streaming (e.g. RTP base port + RTCP port)
		/// </summary>
		[DataMember(IsRequired = false)]
		public int BasePortRangeToReserve { get; protected set; }

		/// <summary>
		/// User friendly name.
		/// </summary>
		[DataMember]
		public string FriendlyName { get; set; }

		/// <summary>
		/// Network Interface.
		/// </summary>
		[DataMember]
		public NetworkInterfaceId NetworkInterface { get; set; }

		/// <summary>
		/// Source IP address for outgoing multicast traffic.
		/// </summary>
		[DataMember(IsRequired = false)]
		public string StreamSourceAddress { get; set; }

		/// <summary>
		/// Address version flag. Set to true if <see cref="NetworkInterface"/> is IPv6; false otherwise.
		/// </summary>
		[DataMember(IsRequired = false)]
		public bool IsNetworkInterfaceIPv6 { get; set; }

		/// <summary>
		/// Gets or sets the IP type of service or DiffServ code point.
		/// </summary>
		[DataMember(IsRequired = false)]
		public byte IpTos { get; set; }
		#endregion

		#region Equals/Operators/hash

		/// <summary>
		/// ReferenceEquals and the object casts bypass this operator, so the null checks cannot
		/// recurse into it.
		/// </summary>
		public static bool operator ==(StreamingProtocolSettingsBase left, StreamingProtocolSettingsBase right)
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

		public static bool operator !=(StreamingProtocolSettingsBase left, StreamingProtocolSettingsBase right)
		{
			return !(left == right);
		}
		#endregion

		/// <summary>
		/// Gets the streaming/transport base settings (e.g. protocol, source address, irrespective of the specific protocol itself) from a module.
		/// </summary>
		/// <returns>The base settings for all streaming modules, null if module is not a streamer.</returns>
		public static StreamingProtocolSettingsBase GetStreamBaseSettings(IModule module)
		{
			// Each supported protocol needs its own cast here. A module that is null, or is not
			// one of these streamers, yields null.
			var tsStreamer = module as Streamer<MPEG2TSSettings>;
			var srtStreamer = module as Streamer<SRTSettings>;
			var rtmpStreamer = module as Streamer<RTMPSettings>;
			var rtpStreamer = module as Streamer<RTPSettings>;
			var rtspStreamer = module as Streamer<RTSPSettings>;
			var hlsStreamer = module as Streamer<HLSSettings>;

			if (tsStreamer != null)
			{
				return tsStreamer.Settings;
			}
			if (srtStreamer != null)
			{
				return srtStreamer.Settings;
			}
			if (rtmpStreamer != null)
			{
				return rtmpStreamer.Settings;
			}
			if (rtpStreamer != null)
			{
				return rtpStreamer.Settings;
			}
			if (rtspStreamer != null)
			{
				return rtspStreamer.Settings;
			}
			if (hlsStreamer != null)
			{
				return hlsStreamer.Settings;
			}
			return null;
		}

		public abstract string GetStreamURL(string unitAddress);
		public abstract object DeepClone();

		public override bool Equals(object obj)
		{
			return Equals(obj as StreamingProtocolSettingsBase);
		}

		/// <summary>
		/// The exact type check keeps two different subclasses apart even when their shared fields
		/// match. Subclasses call this for the shared part and then compare their own fields.
		/// </summary>
		public bool Equals(StreamingProtocolSettingsBase other)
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

			return (Protocol == other.Protocol && UserAction == other.UserAction && ActionButtonID == other.ActionButtonID && BasePort == other.BasePort &&
					BasePortRangeToReserve == other.BasePortRangeToReserve && FriendlyName == other.FriendlyName && NetworkInterface == other.NetworkInterface &&
					IsNetworkInterfaceIPv6 == other.IsNetworkInterfaceIPv6 && StreamSourceAddress == other.StreamSourceAddress && IpTos == other.IpTos);
		}

		public override int GetHashCode()
		{
			// Lets the shift-and-add steps wrap on overflow instead of throwing when checked
			// arithmetic is enabled.
			unchecked
			{
				int hashCode = Protocol.GetHashCode();
				hashCode = (hashCode << 2 | hashCode >> 30) + UserAction.GetHashCode();
				hashCode = (hashCode << 2 | hashCode >> 30) + ActionButtonID.GetHashCode();
				hashCode = (hashCode << 2 | hashCode >> 30) + BasePort.GetHashCode();
				hashCode = (hashCode << 2 | hashCode >> 30) + BasePortRangeToReserve.GetHashCode();
				hashCode = (hashCode << 2 | hashCode >> 30) + (FriendlyName == null ? 0 : FriendlyName.GetHashCode());
				hashCode = (hashCode << 2 | hashCode >> 30) + NetworkInterface.GetHashCode();
				hashCode = (hashCode << 2 | hashCode >> 30) + IsNetworkInterfaceIPv6.GetHashCode();
				hashCode = StreamSourceAddress == null ? 0 : (hashCode << 2 | hashCode >> 30) + StreamSourceAddress.GetHashCode();
				hashCode = (hashCode << 2 | hashCode >> 30) + IpTos.GetHashCode();
				return hashCode;
			}
		}

		/// <summary>
		/// Placeholders follow argument position, not text order: {6} is ActionButtonID, {7} is
		/// BasePortRangeToReserve and {8} is IpTos. A new value goes at the end as {9}.
		/// </summary>
		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "Protocol = {0}, User action = {1}, Action button ID = {6}, Base port = {2}, " +
				"reserving {7} port(s), Friendly name = {3}, Network interface = {4}, IP address = {5} IpTos = {8}",
				Protocol, UserAction, BasePort, string.IsNullOrWhiteSpace(FriendlyName) ? "none" : FriendlyName, NetworkInterface, StreamSourceAddress, ActionButtonID,
				BasePortRangeToReserve, IpTos);
		}

		#region Protected members

		/// <summary>
		/// Copies only the shared fields into a subclass instance, so the clone keeps its runtime
		/// type. BasePortRangeToReserve can be set here despite its protected setter.
		/// </summary>
		protected StreamingProtocolSettingsBase DeepClone(StreamingProtocolSettingsBase obj)
		{
			if (obj == null) { return null; }

			obj.Protocol = Protocol;
			obj.UserAction = UserAction;
			obj.ActionButtonID = ActionButtonID;
			obj.BasePort = BasePort;
			obj.BasePortRangeToReserve = BasePortRangeToReserve;
			obj.FriendlyName = FriendlyName;
			obj.NetworkInterface = NetworkInterface;
			obj.IsNetworkInterfaceIPv6 = IsNetworkInterfaceIPv6;
			obj.StreamSourceAddress = StreamSourceAddress;
			obj.IpTos = IpTos;

			return obj;
		}
		#endregion
	}
}
