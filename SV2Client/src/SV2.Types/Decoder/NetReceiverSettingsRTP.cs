using System;
using System.Runtime.Serialization;
using ServiceStack;
using SV2.Types.Decoder.Extensions;
using SV2.Types.Utilities;

namespace SV2.Types.Decoder
{
	#region NetReceiverSettingsRTP

	/// <summary>
	/// The settings for the <see cref="NetReceiver"/> RTP module.
	/// </summary>
	[Serializable]
	[DataContract]
	[Api(Description = "The settings for the NetReceiver RTP module.")]
	public class NetReceiverSettingsRTP : NetReceiverSettingsBase, IEquatable<NetReceiverSettingsRTP>, IStreamIdentity
	{
		// Satisfy interface
		#region IStreamIdentity

		/// <summary>
		/// Gets the Uri of the stream.
		/// </summary>
		public Uri Uri => new UriBuilder( Protocol.ToScheme(), this.Host, this.BasePort ).Uri;

		/// <summary>
		/// Gets the "pretty" version of the Uri (same as <see cref="Uri"/>, but with 'localhost' when appropriate)
		/// of this stream, or null if the value can not be determined.
		/// **Currently only used with MompegTS streams**
		/// </summary>
		public Uri PrettyUri => new UriBuilder( Uri ){ Host = ( Host == IPv4Any) || ( Host == IPv6Any ) ? "localhost" : Host }.Uri;

		#endregion

		/// <summary>
		/// Gets the host. If <see cref="Address"/> is null or empty IPAddress.Any (0.0.0.0) is returned.
		/// </summary>
		public string Host => Address ?? IPv4Any;

		/// <summary>
		/// This is either a multicast address or one of the decoder addresses.
		/// If unspecified (null) or '0.0.0.0' the decoder's first IPv4 address is used. If set to '::' the decoder's first IPv6 address is used.
		/// </summary>
		[DataMember]
		[ApiMember(Name = "Address", Description = "This is either a multicast address or one of the decoder addresses. If unspecified (null) or '0.0.0.0' the decoder's first IPv4 address is used. If set to '::' the decoder's first IPv6 address is used.")]
		public string Address { get; set; }

		/// <summary>
		/// The base port value.
		/// Valid range is [1..65535].
		/// </summary>
		[DataMember]
		[ApiMember(Name = "BasePort", Description = "The base port value. Valid range is [1..65535].")]
		public ushort BasePort { get; set; }

		/// <summary>
		/// The RTP audio port.
		/// </summary>
		[DataMember]
		[ApiMember(Name = "AudioPort", Description = "The RTP audio port.")]
		public ushort AudioPort { get; set; }

		/// <summary>
		/// The RTP audio sampling rate.
		/// </summary>
		[DataMember]
		[ApiMember(Name = "AudioSamplingRate", Description = "The RTP audio sampling rate.")]
		public int AudioSamplingRate { get; set; }

		/// <summary>
		/// SDP content for RTP
		/// </summary>
		[DataMember(IsRequired = false)]
		[ApiMember(Name = "Sdp", Description = "SDP content for RTP")]
		public string Sdp { get; set; }

		#region object overrides

		/// <summary>
		/// Test for equality.
		/// </summary>
		/// <param name="left">The left operand.</param>
		/// <param name="right">The right operand.</param>
		/// <returns>Returns true if both operands are equal; false otherwise.</returns>
		public static bool operator ==( NetReceiverSettingsRTP left, NetReceiverSettingsRTP right )
		{
			// ReferenceEquals covers both operands being null. The casts to object keep the null
			// tests from recursing into this operator.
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
		public static bool operator !=( NetReceiverSettingsRTP left, NetReceiverSettingsRTP right )
		{
			return !( left == right );
		}

		/// <summary>
		/// Determines whether the specified <see cref="System.Object"/>, is equal to this instance.
		/// </summary>
		/// <param name="obj">The <see cref="Object"/> to compare with this instance.</param>
		/// <returns><c>true</c> if the specified <see cref="Object"/> is equal to this instance; otherwise, <c>false</c>.</returns>
		public override bool Equals( object obj )
		{
			return Equals( obj as NetReceiverSettingsRTP );
		}

		/// <summary>
		/// Determines whether the specified <see cref="Object" />, is equal to this instance.
		/// </summary>
		/// <param name="other">The <see cref="Object" /> to compare with this instance.</param>
		/// <returns><c>true</c> if the specified <see cref="Object" /> is equal to this instance; otherwise, <c>false</c>.</returns>
		public bool Equals( NetReceiverSettingsRTP other )
		{
			if( other == null )
				return false;
			if( ReferenceEquals( this, other ) )
				return true;
			if( this.GetType() != other.GetType() )
				return false;

			// Equality requires the exact type, the shared base fields, and every RTP field,
			// including the SDP text and the audio sampling rate.
			return base.Equals( (NetReceiverSettingsBase)other ) &&
				( this.Address == other.Address ) &&
				( this.BasePort == other.BasePort ) &&
				( this.AudioPort == other.AudioPort ) &&
				( ( this.Sdp == other.Sdp ) || ( this.Sdp != null && this.Sdp.Equals( other.Sdp ) ) ) &&
				( this.AudioSamplingRate == other.AudioSamplingRate );
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures such as a hash table.</returns>
		public override int GetHashCode()
		{
			// Properties are sorted by decreasing "order of uniqueness"
			var builder = new HashCodeBuilder( base.GetHashCode() );
			// The fields match those compared in Equals, so equal instances hash alike. The base
			// hash seeds the builder.
			builder.Add( this.Address );
			builder.Add( this.BasePort );
			builder.Add( this.AudioPort );
			builder.Add( this.Sdp );
			builder.Add( this.AudioSamplingRate );
			return builder;
		}

		/// <summary>
		/// Returns a <see cref="System.String" /> that represents this instance.
		/// </summary>
		/// <returns>A <see cref="System.String" /> that represents this instance.</returns>
		public override string ToString()
		{
			// AudioSamplingRate is compared and hashed but does not appear in this text.
			return $"{base.ToString()}" +
				$", Address = {Address}" +
				$", BasePort = {BasePort}" +
				$", AudioPort = {AudioPort}" +
				$", Sdp = {Sdp}";
		}


		#endregion

		#region IDeepCloneable Members

		/// <summary>
		/// Gets a copy of this instance.
		/// </summary>
		/// <returns>A copy of this instance.</returns>
		public override object DeepClone()
		{
			// The concrete type is created here, so the clone passes the exact type check in
			// Equals.
			return DeepClone( new NetReceiverSettingsRTP() );
		}

		protected NetReceiverSettingsRTP DeepClone( NetReceiverSettingsRTP obj )
		{
			if( obj == null )
				return null;
			// The shared fields are copied first, then the RTP fields.
			base.DeepClone( (NetReceiverSettingsBase)obj );
			obj.Address = this.Address;
			obj.BasePort = this.BasePort;
			obj.AudioPort = this.AudioPort;
			// Strings are immutable, so sharing the Sdp reference leaves the clone unaffected by
			// later changes to the source.
			obj.Sdp = this.Sdp;
			obj.AudioSamplingRate = this.AudioSamplingRate;
			return obj;
		}

		#endregion
	}

	#endregion
}
