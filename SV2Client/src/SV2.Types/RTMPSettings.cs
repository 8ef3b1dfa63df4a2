/*
 * Holds the RTMP output settings: a path suffix, a push location, an authentication flag and a CDN
 * provider, on top of the shared streaming fields kept by the base class. Equality, hashing,
 * cloning and ToString each handle the base fields first and then these four. GetStreamURL hands
 * back the push location as given.
 */
using ServiceStack;
using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace SV2.Types
{
	/// <summary>
	/// Configuration properties specific to RTMP streaming.
	/// </summary>
	[Serializable]
	[DataContract]
	public class RTMPSettings : StreamingProtocolSettingsBase, IEquatable<RTMPSettings>, IDeepCloneable
	{
		public RTMPSettings()
		{
			// Fixing Protocol here means the base class's equality, hash and ToString all see RTMP
			// for every instance.
			Protocol = StreamingProtocol.RTMP;
		}

		#region Properties

		// Path suffix of the stream address
		[DataMember]
		public string PathSuffix { get; set; }

		// Location to push the LiveStream
		[DataMember]
		public string PushLocation { get; set; }

		// Can be used to disable authentication for the RTMP output stream
		[DataMember]
		public bool UseAuthentication { get; set; }

		/// <summary>
		/// Marked not required, so data contract input that lacks it still deserializes, and the
		/// property keeps its default enum value.
		/// </summary>
		[DataMember(IsRequired = false)]
		public CdnProviders CdnProvider { get; set; }

		#endregion

		#region Equals/operators/hash

		public static bool operator ==(RTMPSettings left, RTMPSettings right)
		{
			if (ReferenceEquals(left, right))
			{
				return true;
			}

			// The casts to object keep these null tests from calling this operator again and
			// recursing.
			if ((object)left == null || (object)right == null)
			{
				return false;
			}

			return left.Equals(right);
		}

		public static bool operator !=(RTMPSettings left, RTMPSettings right)
		{
			return !(left == right);
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as RTMPSettings);
		}

		public bool Equals(RTMPSettings other)
		{
			if ((object)other == null)
			{
				return false;
			}
			if (ReferenceEquals(this, other))
			{
				return true;
			}
			// A subclass instance never equals a plain RTMPSettings, even when every field
			// matches.
			if (this.GetType() != other.GetType())
			{
				return false;
			}

			// The shared fields go through base.Equals, and the strings are compared by value, so
			// two nulls count as equal.
			return base.Equals(other) && PathSuffix == other.PathSuffix && PushLocation == other.PushLocation &&
				   UseAuthentication == other.UseAuthentication && CdnProvider == other.CdnProvider;
		}

		public override int GetHashCode()
		{
			unchecked
			{
				int hashCode = base.GetHashCode();
				// Each step shifts the running value left two bits, ORs in its top bits shifted
				// right 30, then adds the next hash. For example, a base hash of 1 with a null
				// PathSuffix gives 4 + 0 = 4.
				hashCode = (hashCode << 2 | hashCode >> 30) + (PathSuffix == null ? 0 : PathSuffix.GetHashCode());
				hashCode = (hashCode << 2 | hashCode >> 30) + (PushLocation == null ? 0 : PushLocation.GetHashCode());
				hashCode = (hashCode << 2 | hashCode >> 30) + UseAuthentication.GetHashCode();
				hashCode = (hashCode << 2 | hashCode >> 30) + CdnProvider.GetHashCode();

				return hashCode;
			}

		}
		#endregion


		public override string ToString()
		{
			// A null or whitespace-only PathSuffix or PushLocation prints as "none".
			return base.ToString() + string.Format(CultureInfo.InvariantCulture,
				" Path suffix: {0}, Push location: {1}, Use authentication: {2} Cdn destination {3}",
				string.IsNullOrWhiteSpace(PathSuffix) ? "none" : PathSuffix,
				string.IsNullOrWhiteSpace(PushLocation) ? "none" : PushLocation,
				UseAuthentication.ToString(), CdnProvider.ToString());
		}

		#region Public methods

		public override object DeepClone()
		{
			return DeepClone(new RTMPSettings());
		}

		/// <summary>
		/// Gets the output stream's URL.
		/// </summary>
		/// <param name="unitAddress">The IP address of the SV-2 transcoder.</param>
		/// <returns>The push location of the stream.</returns>
		public override string GetStreamURL(string unitAddress)
		{
			// The unit address is ignored, because the stream goes to PushLocation rather than
			// being served from the unit.
			return PushLocation;
		}

		#endregion

		#region Protected members

		protected RTMPSettings DeepClone(RTMPSettings obj)
		{
			if (obj == null) { return null; }

			// The base copy also sets BasePortRangeToReserve, which only this class hierarchy can
			// assign because its setter is protected.
			base.DeepClone(obj);

			obj.PathSuffix = PathSuffix;
			obj.PushLocation = PushLocation;
			obj.UseAuthentication = UseAuthentication;
			obj.CdnProvider = CdnProvider;

			return obj;
		}

		#endregion
	}
}
