using System;
using System.Runtime.Serialization;
using ServiceStack;
using SV2.Types.Extensions;
using SV2.Types.Utilities;

namespace SV2.Types.Decoder
{
	#region NetReceiverSettingsRTSP

	/// <summary>
	/// The settings for the <see cref="NetReceiver"/> RTSP module.
	/// </summary>
	[Serializable]
	[DataContract]
	[Api(Description = "The settings for the NetReceiver RTSP module.")]
	public class NetReceiverSettingsRTSP : NetReceiverSettingsBase, IEquatable<NetReceiverSettingsRTSP>, IStreamIdentity
	{
		// Satisfy interface
		#region IStreamIdentity

		/// <summary>
		/// Gets the Uri of the stream.
		/// </summary>
		[DataMember( IsRequired = true )]
		[ApiMember(Name = "Uri", IsRequired = true, Description = "The address Uniform Resource Identifier of the stream.")]
		public Uri Uri { get; set; }

		/// <summary>
		/// Gets the "pretty" version of the Uri (same as <see cref="Uri"/>, but with 'localhost' when appropriate)
		/// of this stream, or null if the value can not be determined.
		/// **Currently only used with MompegTS streams**
		/// </summary>
		public Uri PrettyUri => this.Uri;

		#endregion

		/// <summary>
		/// Value indicating whether or not the stream requires authentication.
		/// </summary>
		[DataMember( IsRequired = false )]
		[ApiMember(Name = "AreCredentialsRequired", IsRequired = false, Description = "Value indicating whether or not the stream requires authentication.")]
		public bool AreCredentialsRequired { get; set; }

		/// <summary>
		/// The suggested multicast address (either IPv4, IPv6, or a DNS name that resolves to a multicast address).
		/// Relevant only when <see cref="RoutingScheme"/>
		/// is <see cref="SV2.Types.RoutingScheme.Multicast"/>. For IPv4 the valid range is 
		/// 224.0.0.0 through 239.255.255.255. Default is 224.2.0.1.
		/// </summary>
		[DataMember]
		[ApiMember(Name = "SuggestedMulticastAddress", Description = "The suggested multicast address (either IPv4, IPv6, or a DNS name that resolves to a multicast address). Relevant only when RoutingScheme is Multicast. For IPv4 the valid range is 224.0.0.0 through 239.255.255.255. Default is 224.2.0.1.")]
		public string SuggestedMulticastAddress { get; set; }

		#region object overrides

		/// <summary>
		/// Test for equality.
		/// </summary>
		/// <param name="left">The left operand.</param>
		/// <param name="right">The right operand.</param>
		/// <returns>Returns true if both operands are equal; false otherwise.</returns>
		public static bool operator ==( NetReceiverSettingsRTSP left, NetReceiverSettingsRTSP right )
		{
			// Casting to object avoids calling this operator recursively when testing for null.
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
		public static bool operator !=( NetReceiverSettingsRTSP left, NetReceiverSettingsRTSP right )
		{
			return !( left == right );
		}

		/// <summary>
		/// Determines whether the specified <see cref="Object"/>, is equal to this instance.
		/// </summary>
		/// <param name="obj">The <see cref="Object"/> to compare with this instance.</param>
		/// <returns><c>true</c> if the specified <see cref="Object"/> is equal to this instance; otherwise, <c>false</c>.</returns>
		public override bool Equals( object obj )
		{
			return Equals( obj as NetReceiverSettingsRTSP );
		}

		/// <summary>
		/// Determines whether the specified <see cref="Object" />, is equal to this instance.
		/// </summary>
		/// <param name="other">The <see cref="Object" /> to compare with this instance.</param>
		/// <returns><c>true</c> if the specified <see cref="Object" /> is equal to this instance; otherwise, <c>false</c>.</returns>
		public bool Equals( NetReceiverSettingsRTSP other )
		{
			// This uses the overloaded operator, which settles the null case through reference
			// checks without calling Equals again.
			if( other == null )
				return false;
			if( ReferenceEquals( this, other ) )
				return true;
			// An exact type match is required, so a derived settings type never equals this one
			// and equality stays symmetric.
			if( this.GetType() != other.GetType() )
				return false;

			// Uris are compared as strings, which requires Uri to be non-null on both instances.
			bool result = base.Equals( (NetReceiverSettingsBase)other ) &&
				( this.Uri.ToString() == other.Uri.ToString() );

			// SuggestedMulticastAddress only matters when both sides are multicast. It is ignored
			// for any other routing scheme.
			if( ( this.RoutingScheme == SV2.Types.RoutingScheme.Multicast ) &&
				( this.RoutingScheme == other.RoutingScheme ) )
			{
				result = result && ( this.SuggestedMulticastAddress == other.SuggestedMulticastAddress );
			}
			return result;
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures such as a hash table.</returns>
		public override int GetHashCode()
		{
			// Properties are sorted by decreasing "order of uniqueness"
			var builder = new HashCodeBuilder( base.GetHashCode() );
			// This mirrors Equals: the Uri string always counts, the address only under multicast,
			// so equal instances hash equally.
			builder.Add( this.Uri.ToString() );
			if( this.RoutingScheme == SV2.Types.RoutingScheme.Multicast )
				builder.Add( this.SuggestedMulticastAddress );
			return builder;
		}

		/// <summary>
		/// Returns a <see cref="System.String" /> that represents this instance.
		/// </summary>
		/// <returns>A <see cref="System.String" /> that represents this instance.</returns>
		public override string ToString()
		{
			return base.ToString() + ", Uri = " + this.Uri.ToString() + ", MulticastAddress = " + SuggestedMulticastAddress;
		}


		#endregion

		#region IDeepCloneable Members

		/// <summary>
		/// Gets a copy of this instance.
		/// </summary>
		/// <returns>A copy of this instance.</returns>
		public override object DeepClone()
		{
			// The base fields are copied by the base DeepClone. A null target yields null.
			return DeepClone( new NetReceiverSettingsRTSP() );
		}

		protected NetReceiverSettingsRTSP DeepClone( NetReceiverSettingsRTSP obj )
		{
			if( obj == null )
				return null;
			base.DeepClone( (NetReceiverSettingsBase)obj );
			// System.Uri instances are immutable, so sharing the reference is enough.
			obj.Uri = this.Uri;
			obj.SuggestedMulticastAddress = this.SuggestedMulticastAddress;
			obj.AreCredentialsRequired = this.AreCredentialsRequired;
			return obj;
		}

		#endregion
	}

	#endregion
}
