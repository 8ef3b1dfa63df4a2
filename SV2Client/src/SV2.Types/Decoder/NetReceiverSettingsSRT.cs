/*
 * Holds the settings a network receiver uses for an SRT stream, serialized through the data
 * contract and described for the ServiceStack API metadata. Uri builds an address from the
 * inherited Protocol, the resolved Host and BasePort, and PrettyUri shows wildcard hosts as
 * localhost. Equality and hashing cover the base settings plus Mode, UnicastAddress, BasePort,
 * Latency and EncryptionKeyLength. AreCredentialsRequired is printed and cloned but not compared
 * or hashed. DeepClone copies the base settings first and then this class's fields into a new
 * instance.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;
using SV2.Types.Decoder.Extensions;
using SV2.Types.Extensions;
using SV2.Types.Utilities;

namespace SV2.Types.Decoder
{
	[Serializable][DataContract][Api(Description = "The settings for the NetReceiver SRT module.")]
	public class NetReceiverSettingsSRT : NetReceiverSettingsBase, IEquatable<NetReceiverSettingsSRT>, IDeepCloneable, IStreamIdentity
	{
		#region Fields

		/// <summary>
		/// EmitDefaultValue = false leaves Mode out of the serialized output whenever it holds the
		/// enum's default value.
		/// </summary>
		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		[ApiMember(Name = "Mode", Description = "The SRT mode to use.")]
		[ApiAllowableValues("Mode", typeof(SrtConnectionMode))]
		public SrtConnectionMode Mode { get; set; }

		[DataMember][ApiMember(Name = "UnicastAddress", Description = "The Unicast address (IPv4, IPv6, or DNS hostname). Unicast is the only supported routing scheme. The valid range excludes the multicast address range. Depending on the mode, this can either be the remote encoder address or the address of the decoder device. If unspecified (null) or '0.0.0.0' the decoder's first IPv4 address is used. If set to '::' the decoder's first IPv6 address is used.")]
		public string UnicastAddress { get; set; }

		[DataMember][ApiMember(Name = "BasePort", Description = "The base port value. Valid range is [1..65535].")]
		public ushort BasePort { get; set; }

		[DataMember(IsRequired = false)][ApiMember(Name = "AreCredentialsRequired", IsRequired = false, Description = "Value indicating whether or not the stream requires authentication.")]
		public bool AreCredentialsRequired { get; set; }

		/// <summary>
		/// This property is get-only, is initialized to string.Empty and has no DataMember, so it
		/// is not part of the data contract; equality, hashing, ToString and cloning all leave it
		/// out.
		/// </summary>
		[Obsolete("Retrocompatibility")]
		[ApiMember(Name = "Passphrase", Description = "The passphrase used to generate the encryption/decryption key.")]
		public string Passphrase { get; } = string.Empty;

		/// <summary>
		/// The initializer gives every new instance 40, including the blank object DeepClone
		/// creates, before the copy overwrites it.
		/// </summary>
		[DataMember][ApiMember(Name = "Latency", Description = "The latency in milliseconds. The latency is set to 40. Must be >= 20.")]
		public int Latency { get; set; } = 40;

		[DataMember][ApiMember(Name = "EncryptionKeyLength", Description = "The encryption key length to use.")]
		public uint EncryptionKeyLength { get; set; }

		#endregion

		#region Properties

		/// <summary>
		/// The scheme comes from the inherited Protocol and the host from Host, so a null
		/// UnicastAddress with BasePort 9000 gives a Uri on IPv4Any at port 9000.
		/// </summary>
		public Uri Uri => new UriBuilder(Protocol.ToScheme(), Host, BasePort).Uri;

		/// <summary>
		/// Starts from Uri and swaps only a wildcard host (IPv4Any or IPv6Any) for "localhost"; any
		/// other host, port and scheme are kept.
		/// </summary>
		public Uri PrettyUri => new UriBuilder(Uri) { Host = Host == IPv4Any || Host == IPv6Any ? "localhost" : Host }.Uri;

		/// <summary>
		/// Only null falls back to IPv4Any; an empty string is passed through unchanged.
		/// </summary>
		public string Host => UnicastAddress ?? IPv4Any;

		#endregion

		#region instance IEquatable implementation

		/// <summary>
		/// Two nulls or the same reference compare equal; otherwise a non-null left operand decides
		/// through Equals, and a null left with a non-null right gives false.
		/// </summary>
		public static bool operator ==(NetReceiverSettingsSRT left, NetReceiverSettingsSRT right) => ReferenceEquals(left, right) || left is object && left.Equals(right);

		public static bool operator !=(NetReceiverSettingsSRT left, NetReceiverSettingsSRT right) => !(left == right);

		public override bool Equals(object obj) => Equals(obj as NetReceiverSettingsSRT);

		public bool Equals(NetReceiverSettingsSRT other)
		{
			if (ReferenceEquals(other, null))
				return false;
			if (ReferenceEquals(this, other))
				return true;
			// Requires the exact same runtime type, so a derived settings object never equals a
			// plain NetReceiverSettingsSRT even with identical fields.
			if (GetType() != other.GetType())
				return false;
			return base.Equals(other) && Mode == other.Mode && UnicastAddress == other.UnicastAddress && BasePort == other.BasePort &&
				Latency == other.Latency && EncryptionKeyLength == other.EncryptionKeyLength;
		}

		/// <summary>
		/// Seeds the builder with the base hash and adds the same fields that Equals compares, so
		/// equal instances produce equal hashes; the builder is returned as the result.
		/// </summary>
		public override int GetHashCode()
		{
			var builder = new HashCodeBuilder(base.GetHashCode());
			builder.Add(Mode);
			builder.Add(UnicastAddress);
			builder.Add(BasePort);
			builder.Add(Latency);
			builder.Add(EncryptionKeyLength);
			return builder;
		}

		public override string ToString() => base.ToString()
			+ $", Mode = {Mode}, UnicastAddress = {UnicastAddress}, BasePort = {BasePort}, Latency = {Latency}"
			+ $", AreCredentialsRequired = {AreCredentialsRequired}, EncryptionKeyLength = {EncryptionKeyLength}";

		#endregion

		/// <summary>
		/// Passes a fresh instance to the protected overload, which a derived class can reuse with
		/// its own instance type.
		/// </summary>
		public override object DeepClone() => DeepClone(new NetReceiverSettingsSRT());

		protected NetReceiverSettingsSRT DeepClone(NetReceiverSettingsSRT obj)
		{
			if (obj == null)
				return null;
			// The base fields are copied first; the lines below then copy this class's fields,
			// including AreCredentialsRequired.
			base.DeepClone(obj);
			obj.Mode = Mode;
			obj.UnicastAddress = this.UnicastAddress;
			obj.BasePort = BasePort;
			obj.Latency = Latency;
			obj.EncryptionKeyLength = EncryptionKeyLength;
			obj.AreCredentialsRequired = AreCredentialsRequired;
			return obj;
		}
	}
}
