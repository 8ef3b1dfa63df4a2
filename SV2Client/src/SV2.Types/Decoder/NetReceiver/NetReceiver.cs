using System;
using System.Globalization;
using System.Runtime.Serialization;
using ServiceStack;

namespace SV2.Types.Decoder
{
	#region NetReceiver

	/// <summary>
	/// The <see cref="NetReceiver"/> Pipeline module.
	/// </summary>
	[Serializable]
	[DataContract]
	[Api(Description = "The NetReceiver Pipeline module.")]
	public class NetReceiver<TProtocolSettings> : ModuleBase<TProtocolSettings>, IOutModule, IEquatable<NetReceiver<TProtocolSettings>>, IStreamContent
		where TProtocolSettings : NetReceiverSettingsBase, IStreamIdentity, new()
	{
		#region Properties

		/// <summary>
		/// The module connected at the output of this module.
		/// The <see cref="NetReceiver"/>.<see cref="Out"/> can only be a <see cref="Decoder"/> module,
		/// or remains unconnected if it is used in a <see cref="PlayListItem"/> or a <see cref="ScheduleItem"/>.
		/// </summary>
		[DataMember]
		[ApiMember(Name = "Out", Description = "The module connected at the output of this module. The NetReceiver.Out can only be a Decoder module, or remains unconnected if it is used in a PlayListItem or a ScheduleItem.", IsRequired = true)]
		public IModule Out { get; set; }

		#endregion

		// Satisfy interface
		#region IStreamContent

		/// <summary>
		/// The friendly name of the stream, or null if unspecified.
		/// </summary>
		public string FriendlyName => Settings?.FriendlyName;

		/// <summary>
		/// Gets the Uri of the stream.
		/// </summary>
		public Uri Uri => Settings?.Uri;

		/// <summary>
		/// Gets the "pretty" version of the Uri (same as <see cref="Uri"/>, but with 'localhost' when appropriate)
		/// of this stream, or null if the value can not be determined.
		/// **Currently only used with MompegTS streams**
		/// </summary>
		public Uri PrettyUri => Settings?.PrettyUri;

		/// <summary>
		/// The encoder address this stream was sent from.
		/// </summary>
		public Uri EncoderUri
		{
			// A null or whitespace EncoderAddress, or null Settings, gives null. Any other value
			// becomes a Uri with the "enc" scheme and the address as host.
			get
			{
				if( !String.IsNullOrWhiteSpace( Settings?.EncoderAddress ) )
					return new UriBuilder("enc", Settings?.EncoderAddress).Uri;
				return null;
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
		public static bool operator ==( NetReceiver<TProtocolSettings> left, NetReceiver<TProtocolSettings> right )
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
		public static bool operator !=( NetReceiver<TProtocolSettings> left, NetReceiver<TProtocolSettings> right )
		{
			return !( left == right );
		}

		/// <summary>
		/// Creates a new <see cref="NetReceiver"/> instance.
		/// </summary>
		/// <param name="settings">The module settings.</param>
		/// <returns>A new <see cref="NetReceiver"/> instance.</returns>
		public static NetReceiver<TProtocolSettings> Create( TProtocolSettings settings )
		{
			// The receiver starts with Out unconnected.
			return new NetReceiver<TProtocolSettings>()
			{
				Settings = settings
			};
		}

		/// <summary>
		/// Determines whether the specified <see cref="System.Object"/>, is equal to this instance.
		/// </summary>
		/// <param name="obj">The <see cref="System.Object"/> to compare with this instance.</param>
		/// <returns><c>true</c> if the specified <see cref="System.Object"/> is equal to this instance; otherwise, <c>false</c>.</returns>
		public override bool Equals( object obj )
		{
			return Equals(obj as NetReceiver<TProtocolSettings>);
		}

		/// <summary>
		/// Determines whether the specified <see cref="Object" />, is equal to this instance.
		/// </summary>
		/// <param name="other">The <see cref="Object" /> to compare with this instance.</param>
		/// <returns><c>true</c> if the specified <see cref="Object" /> is equal to this instance; otherwise, <c>false</c>.</returns>
		public override bool Equals( IModule other )
		{
			// The type check rejects other IModule kinds and subclasses before the typed
			// comparison runs.
			if( other == null )
				return false;
			if( ReferenceEquals( this, other ) )
				return true;
			if( this.GetType() != other.GetType() )
				return false;

			return Equals( other as NetReceiver<TProtocolSettings> );
		}

		/// <summary>
		/// Determines whether the specified <see cref="Object" />, is equal to this instance.
		/// </summary>
		/// <param name="other">The <see cref="Object" /> to compare with this instance.</param>
		/// <returns><c>true</c> if the specified <see cref="Object" /> is equal to this instance; otherwise, <c>false</c>.</returns>
		public bool Equals( NetReceiver<TProtocolSettings> other )
		{
			if( other == null )
				return false;
			if( ReferenceEquals( this, other ) )
				return true;
			if( this.GetType() != other.GetType() )
				return false;

			// FriendlyName is read through Settings, so this repeats a comparison of settings data
			// on top of the base module equality.
			return base.Equals( (ModuleBase<TProtocolSettings>)other ) && ( this.FriendlyName == other.FriendlyName );
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures such as a hash table.</returns>
		public override int GetHashCode()
		{
			int hashCode = base.GetHashCode();
			// The base hash is shifted left by 2 and OR-ed with its top bits, then the name hash
			// is added. For example, a base hash of 5 gives 20 plus the name hash. A null or
			// whitespace name adds 0.
			hashCode = ( ( hashCode << 2 ) | ( hashCode >> 30 ) ) + ( String.IsNullOrWhiteSpace( FriendlyName ) ? 0 : FriendlyName.GetHashCode() );
			return hashCode;
		}

		/// <summary>
		/// Returns a <see cref="System.String" /> that represents this instance.
		/// </summary>
		/// <returns>A <see cref="System.String" /> that represents this instance.</returns>
		public override string ToString()
		{
			string result = base.ToString();
			CultureInfo culture = CultureInfo.InvariantCulture;
			// The invariant culture keeps the text stable across locales. A blank name and an
			// unconnected Out both print "None".
			result += String.Format(culture, ", NetReceiver Name: {0} Output : {1}", String.IsNullOrWhiteSpace(FriendlyName) ? "None" : FriendlyName, Out?.ModuleID.ToString() ?? "None" );
			return result;
		}

		#endregion

		#region IDeepCloneable Members

		/// <summary>
		/// Gets a copy of this instance.
		/// </summary>
		/// <returns>A copy of this instance.</returns>
		public override object DeepClone()
		{
			// A fresh instance is created here and the shared copy logic fills it.
			return DeepClone( new NetReceiver<TProtocolSettings>() );
		}

		#endregion

		#region ModuleBase

		/// <summary>
		/// Determines whether this module can connect on the specified pin.
		/// </summary>
		/// <param name="endPoint">The end point on this instance we want to connect to.</param>
		/// <param name="moduleType">The type of module we want to connect with.</param>
		/// <returns>
		/// true
		/// if this module can connect on the specified pin; otherwise,
		/// false
		/// .
		/// </returns>
		public override bool CanConnect( ModuleEndpoint endPoint, Type moduleType )
		{
			// Only the Out endpoint accepts a connection.
			if( endPoint == ModuleEndpoint.None || endPoint != ModuleEndpoint.Out )
				return false;
			// We can connect to a decoder
			if( moduleType == typeof( Decoder ) )
				return true;
			// The typeof test is an exact match, so types derived from Decoder are refused as
			// well.
			return false;
		}

		#endregion

		protected NetReceiver<TProtocolSettings> DeepClone( NetReceiver<TProtocolSettings> obj )
		{
			if( obj == null )
				return null;
			// The ModuleBase state is copied into the target, which is then returned as the typed
			// receiver.
			base.DeepClone( (ModuleBase<TProtocolSettings>)obj );
			return obj;
		}

	}

	#endregion
}
