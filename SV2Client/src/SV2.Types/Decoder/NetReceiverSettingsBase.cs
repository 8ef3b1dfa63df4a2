using System;
using System.Runtime.Serialization;
using ServiceStack;
using SV2.Types.Utilities;

namespace SV2.Types.Decoder
{
	#region NetReceiverSettingsBase

	/// <summary>
	/// The base settings of a <see cref="NetReceiver"/> Pipeline module.
	/// </summary>
	[Serializable]
	[DataContract]
	[Api(Description = "The base settings of a NetReceiver Pipeline module.")]
	public abstract class NetReceiverSettingsBase : IEquatable<NetReceiverSettingsBase>, IDeepCloneable
	{
		/// <summary>
		/// These are the IPv4 and IPv6 wildcard hosts. Derived settings use them as the default
		/// host and map them to "localhost" in PrettyUri.
		/// </summary>
		public const string IPv4Any = "0.0.0.0";
		public const string IPv6Any = "::";

		#region IDeepCloneable

		/// <summary>
		/// Each concrete settings type creates its own instance, then fills the shared fields
		/// through the protected overload below.
		/// </summary>
		public abstract object DeepClone();

		#endregion

		#region Properties

		/// <summary>
		/// The <see cref="RoutingScheme"/> of the stream.
		/// This scheme must be set accordingly with the used <see cref="Protocol"/>.
		/// The routing scheme can be omitted with an RTSP NetReceiver, and in this case, we try an automatic routing mode.
		/// </summary>
		[DataMember]
		[ApiMember(Name = "RoutingScheme", Description = "The routing scheme of the stream. This scheme must be set accordingly with the used Protocol. The routing scheme can be omitted with an RTSP NetReceiver, and in this case, we try an automatic routing mode.")]
		public RoutingScheme? RoutingScheme { get; set; }

		/// <summary>
		/// The friendly name of the stream.
		/// </summary>
		[DataMember]
		[ApiMember(Name = "FriendlyName", Description = "The friendly name of the stream.")]
		public string FriendlyName { get; set; }

		/// <summary>
		/// The expected maximum bitrate of the stream. It can be ommited when unknown (set to zero 0).
		/// This is only used to reduce memory consumption.
		/// </summary>
		[DataMember]
		[ApiMember(Name = "ExpectedMaxBitRate", Description = "The expected maximum bitrate of the stream. It can be ommited when unknown (set to zero 0). This is only used to reduce memory consumption.")]
		public uint ExpectedMaxBitRate { get; set; }

		/// <summary>
		/// The encoder device address, if known.
		/// </summary>
		[DataMember]
		[ApiMember(Name = "EncoderAddress", Description = "The encoder device address, if known.")]
		public string EncoderAddress { get; set; }

		/// <summary>
		/// Gets the <see cref="SV2.Types.Decoder.StreamingProtocol"/>.
		/// </summary>
		/// <exception cref="System.NotImplementedException">Support for the settings type isn't implemented;
		/// occurs for types inheriting from this class
		/// but that aren't <see cref="NetReceiverSettingsMP2TS"/>, <see cref="NetReceiverSettingsSRT"/>,
		/// <see cref="NetReceiverSettingsRTSP"/> or <see cref="NetReceiverSettingsRTP"/>.</exception>
		public StreamingProtocol Protocol
		{
			get
			{
				// The checks use "is", so the first matching type wins. A type derived from one of
				// these settings types reports its ancestor's protocol. Any other subclass throws
				// NotImplementedException.
				var result = StreamingProtocol.RTSP;
				if( this is NetReceiverSettingsMP2TS )
					result = StreamingProtocol.MPEG2TS;
				else if( this is NetReceiverSettingsSRT )
					result = SV2.Types.Decoder.StreamingProtocol.SRT;
				else if( this is NetReceiverSettingsRTSP )
					result = SV2.Types.Decoder.StreamingProtocol.RTSP;
				else if( this is NetReceiverSettingsRTP )
					result = SV2.Types.Decoder.StreamingProtocol.RTP;
				else
					throw new NotImplementedException( $"Support for {this.GetType()} settings isn't implemented!" );
				return result;
			}
		}

		#endregion

		#region object overrides

		/// <summary>
		/// Test for equality.
		/// </summary>
		/// <param name="left">The left operand.</param>
		/// <param name="right">The right operand.</param>
		/// <returns>Returns true if both operands are equal; false otherwise.</returns>
		public static bool operator ==( NetReceiverSettingsBase left, NetReceiverSettingsBase right )
		{
			if( ReferenceEquals( left, right ) )
				return true;
			if( ( (object)left == null ) || ( (object)right == null ) )
				return false;
			return left.Equals( right );
		}

		/// <summary>
		/// Test for inequality.
		/// </summary>
		/// <param name="left">The left operand.</param>
		/// <param name="right">The right operand.</param>
		/// <returns>Returns false if both operands are equal; true otherwise.</returns>
		public static bool operator !=( NetReceiverSettingsBase left, NetReceiverSettingsBase right )
		{
			return !( left == right );
		}

		/// <summary>
		/// Determines whether the specified <see cref="System.Object"/>, is equal to this instance.
		/// </summary>
		/// <param name="obj">The <see cref="System.Object"/> to compare with this instance.</param>
		/// <returns><c>true</c> if the specified <see cref="System.Object"/> is equal to this instance; otherwise, <c>false</c>.</returns>
		public override bool Equals( object obj )
		{
			return Equals( obj as NetReceiverSettingsBase );
		}

		/// <summary>
		/// Determines whether the specified <see cref="Object" />, is equal to this instance.
		/// </summary>
		/// <param name="other">The <see cref="Object" /> to compare with this instance.</param>
		/// <returns><c>true</c> if the specified <see cref="Object" /> is equal to this instance; otherwise, <c>false</c>.</returns>
		public bool Equals( NetReceiverSettingsBase other )
		{
			// The exact type check keeps settings of different protocols unequal even when all
			// shared fields match.
			if( other == null )
				return false;
			if( ReferenceEquals( this, other ) )
				return true;
			if( this.GetType() != other.GetType() )
				return false;

			// Only the shared fields are compared here. Derived Equals add their own fields after
			// calling this.
			return ( this.RoutingScheme == other.RoutingScheme ) &&
				( this.FriendlyName == other.FriendlyName ) &&
				( this.ExpectedMaxBitRate == other.ExpectedMaxBitRate ) &&
				( this.EncoderAddress == other.EncoderAddress );
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures such as a hash table.</returns>
		public override int GetHashCode()
		{
			// Properties are sorted by decreasing "order of uniqueness"
			var builder = new HashCodeBuilder();
			builder.Add( this.RoutingScheme );
			builder.Add( this.FriendlyName );
			// ExpectedMaxBitRate is widened to long, which keeps every uint value unchanged.
			builder.Add( (long)this.ExpectedMaxBitRate );
			builder.Add( this.EncoderAddress );
			return builder;
		}

		/// <summary>
		/// Returns a <see cref="System.String" /> that represents this instance.
		/// </summary>
		/// <returns>A <see cref="System.String" /> that represents this instance.</returns>
		public override string ToString()
		{
			// A null RoutingScheme means automatic routing, and a bitrate of 0 means unknown, so
			// both print "(automatic)".
			string routingScheme = RoutingScheme?.ToString() ?? "(automatic)";
			string friendlyName = FriendlyName ?? "(unknown)";
			string expectedMaxBitRate = ExpectedMaxBitRate > 0 ? this.ExpectedMaxBitRate.ToString() : "(automatic)";
			// base.ToString() here is object's, so the text starts with the type's full name.
			return $"{base.ToString()}" +
				$", RoutingScheme = {routingScheme}" +
				$", FriendlyName = {friendlyName}" +
				$", ExpectedMaxBitRate = {expectedMaxBitRate}" +
				$", EncoderAddress = {this.EncoderAddress}";
		}

		#endregion

		#region IDeepCloneable Members


		/// <summary>
		/// Gets a copy of this instance.
		/// </summary>
		/// <param name="obj">The object instance to receive the copy of the fields.</param>
		/// <returns>A copy of this instance.</returns>
		protected NetReceiverSettingsBase DeepClone( NetReceiverSettingsBase obj )
		{
			// A null target yields null. Derived DeepClone methods call this first and then add
			// their own fields.
			if( obj == null )
				return null;
			obj.RoutingScheme = this.RoutingScheme;
			obj.FriendlyName = this.FriendlyName;
			obj.ExpectedMaxBitRate = this.ExpectedMaxBitRate;
			obj.EncoderAddress = this.EncoderAddress;
			return obj;
		}

		#endregion
	}

	#endregion
}
