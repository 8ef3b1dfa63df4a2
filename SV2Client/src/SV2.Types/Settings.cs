/*
 * Aggregates a unit's configuration from nested settings objects and feature flags. The
 * constructor creates most nested objects but leaves both Ethernet interfaces null. Equals
 * compares nested objects through their types' == operators and compares flags directly, and
 * GetHashCode mixes the same members. DeepClone(Settings) replaces each nested object with the
 * result of its own DeepClone. A flag outside the data contract lets callers stop serializers that
 * honor ShouldSerialize methods from writing the two Ethernet interfaces.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;

namespace SV2.Types
{
	[Serializable]
	[DataContract]
	public class Settings : IEquatable<Settings>, IDeepCloneable
	{
		/// <summary>
		/// Not a DataMember and not covered by Equals, GetHashCode or DeepClone, so a clone starts
		/// with this flag false. Only the two ShouldSerialize methods read it.
		/// </summary>
		private bool propertiesExcludedFromSerialization;
		#region Properties

		[DataMember]
		public string FriendlyName { get; set; }

		[DataMember]
		public ConnectorIdentifiers ConnectorIdentifiers { get; set; }

		[DataMember]
		public EthernetInterface EthernetInterface1 { get; set; }

		[DataMember]
		public EthernetInterface EthernetInterface2 { get; set; }

		[DataMember]
		public Pipeline Pipeline { get; set; }

		[DataMember(IsRequired = false)]
		public EncoderLocalPreview LocalPreview { get; set; }

		[DataMember]
		public TimeSettings TimeSettings { get; set; }

		[DataMember(IsRequired = false)]
		public bool DisableRecording { get; set; }

		[DataMember]
		public bool AllowForceReboot { get; set; }

		[DataMember(IsRequired = false)]
		public bool DisableAudio { get; set; }

		[DataMember(IsRequired = false)]
		public bool DisablePowerButton { get; set; }

		[DataMember(IsRequired = false)]
		public Rs232Settings Rs232 { get; set; }

		[DataMember(IsRequired = false)]
		public bool EnableWakeOnLan { get; set; }

		[DataMember(IsRequired = false)]
		public bool EnableHDCP { get; set; }

		[DataMember(IsRequired = false)]
		public bool RequestFriendlyNameAsHostname { get; set; }

		[DataMember(IsRequired = false)]
		public PowerRecoveryPolicy PowerRecoveryPolicy { get; set; }

		[DataMember(IsRequired = false)]
		public bool EnableEapTls { get; set; }

		/// <summary>
		/// Starts at Version1 for instances created through a constructor. GetHashCode uses it only
		/// while EnableEapTls is true.
		/// </summary>
		[DataMember(IsRequired = false)]
		public EapolVersion EapolVersion { get; set; } = EapolVersion.Version1;
		#endregion

		#region Constructors

		/// <summary>
		/// EthernetInterface1 and EthernetInterface2 are not created here and stay null until
		/// assigned; the other nested objects start as new default instances.
		/// </summary>
		public Settings()
		{
			Pipeline = new Pipeline();
			TimeSettings = new TimeSettings();
			ConnectorIdentifiers = new ConnectorIdentifiers();
            Rs232 = new Rs232Settings();
            LocalPreview = new EncoderLocalPreview();
		}
		#endregion

		#region Methods

		#region object recipe methods

		public static bool operator ==(Settings left, Settings right)
		{
			// Check for same reference.
			if (Object.ReferenceEquals(left, right))
			{
				return true;
			}

			// Check for null on either side.
			if (Object.ReferenceEquals(left, null) || Object.ReferenceEquals(right, null))
			{
				return false;
			}

			return left.Equals(right);
		}

		public static bool operator !=(Settings left, Settings right)
		{
			return !(left == right);
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as Settings);
		}

		public bool Equals(Settings other)
		{
			// Check for null on RHS.
			if (Object.ReferenceEquals(other, null))
			{
				return false;
			}

			// Check for same reference.
			if (Object.ReferenceEquals(this, other))
			{
				return true;
			}

			// Check for same type.
			if (GetType() != other.GetType())
			{
				return false;
			}

            // Nested objects are compared with their types' == operators; for Rs232 that means
            // value comparison through Rs232Settings.Equals. Any member added to GetHashCode must
            // also be compared here, or settings that compare equal could hash differently.
            return ((FriendlyName == other.FriendlyName) &&
					(ConnectorIdentifiers == other.ConnectorIdentifiers) &&
					(EthernetInterface2 == other.EthernetInterface2) &&
					(EthernetInterface1 == other.EthernetInterface1) &&
					(Pipeline == other.Pipeline) &&
					(LocalPreview == other.LocalPreview) &&
					(TimeSettings == other.TimeSettings) &&
                    (DisableRecording == other.DisableRecording) &&
                    (AllowForceReboot == other.AllowForceReboot) &&
                    (DisableAudio == other.DisableAudio) &&
                    (DisablePowerButton == other.DisablePowerButton) &&
                    (Rs232 == other.Rs232) &&
                    (EnableWakeOnLan == other.EnableWakeOnLan) &&
                    (EnableEapTls == other.EnableEapTls) &&
                    (EapolVersion == other.EapolVersion) &&
                    (EnableHDCP == other.EnableHDCP) &&
                    (RequestFriendlyNameAsHostname == other.RequestFriendlyNameAsHostname) &&
                    (PowerRecoveryPolicy == other.PowerRecoveryPolicy));
        }

        public override int GetHashCode()
        {
            // Starts from the name's hash, or 0 when the name is null. Each following step shifts
            // the running value left two bits, ORs in its top bits and adds the next member's
            // hash, with null nested objects adding 0.
            int hash = FriendlyName?.GetHashCode() ?? 0;

            hash = ((hash << 2) | (hash >> 30)) + (ConnectorIdentifiers?.GetHashCode() ?? 0);
            hash = ((hash << 2) | (hash >> 30)) + (EthernetInterface1?.GetHashCode() ?? 0);
            hash = ((hash << 2) | (hash >> 30)) + (EthernetInterface2?.GetHashCode() ?? 0);
            hash = ((hash << 2) | (hash >> 30)) + (Pipeline?.GetHashCode() ?? 0);
            hash = ((hash << 2) | (hash >> 30)) + (TimeSettings?.GetHashCode() ?? 0);
            hash = ((hash << 2) | (hash >> 30)) + (DisableRecording.GetHashCode());
            hash = ((hash << 2) | (hash >> 30)) + (AllowForceReboot.GetHashCode());
            hash = ((hash << 2) | (hash >> 30)) + (DisableAudio.GetHashCode());
            hash = ((hash << 2) | (hash >> 30)) + (DisablePowerButton.GetHashCode());
            hash = ((hash << 2) | (hash >> 30)) + (Rs232?.GetHashCode() ?? 0);
			hash = ((hash << 2) | (hash >> 30)) + (LocalPreview?.GetHashCode() ?? 0);
			hash = ((hash << 2) | (hash >> 30)) + (EnableWakeOnLan.GetHashCode());
			hash = ((hash << 2) | (hash >> 30)) + (EnableHDCP.GetHashCode());
            hash = ((hash << 2) | (hash >> 30)) + (RequestFriendlyNameAsHostname.GetHashCode());
            hash = ((hash << 2) | (hash >> 30)) + (PowerRecoveryPolicy.GetHashCode());
            hash = ((hash << 2) | (hash >> 30)) + (EnableEapTls.GetHashCode());
            // EapolVersion counts only while EnableEapTls is true. Settings that differ only in
            // EapolVersion while EAP-TLS is off therefore hash alike but still compare unequal.
            hash = ((hash << 2) | (hash >> 30)) + (EnableEapTls ? EapolVersion.GetHashCode() : 0);

            return hash;
        }

        /// <summary>
        /// Overwrites every data member of obj and returns it, so obj must be non-null. Each nested
        /// object is replaced by its own DeepClone result cast back to its type, and a null nested
        /// object stays null. The serialization-exclusion flag is not copied.
        /// </summary>
        public Settings DeepClone(Settings obj)
        {
            obj.FriendlyName = FriendlyName;
            obj.ConnectorIdentifiers = ConnectorIdentifiers?.DeepClone() as ConnectorIdentifiers;
            obj.EthernetInterface1 = EthernetInterface1?.DeepClone() as EthernetInterface;
			obj.EthernetInterface2 = EthernetInterface2?.DeepClone() as EthernetInterface;
			obj.Pipeline = Pipeline?.DeepClone() as Pipeline;
			obj.LocalPreview = LocalPreview?.DeepClone() as EncoderLocalPreview;
			obj.TimeSettings = TimeSettings?.DeepClone() as TimeSettings;
            obj.DisableRecording = DisableRecording;
            obj.AllowForceReboot = AllowForceReboot;
            obj.DisableAudio = DisableAudio;
            obj.DisablePowerButton = DisablePowerButton;
            obj.Rs232 = Rs232?.DeepClone() as Rs232Settings;
            obj.EnableWakeOnLan = EnableWakeOnLan;
            obj.EnableHDCP = EnableHDCP;
            obj.EnableEapTls = EnableEapTls;
            obj.EapolVersion = EapolVersion;
            obj.RequestFriendlyNameAsHostname = RequestFriendlyNameAsHostname;
            obj.PowerRecoveryPolicy = PowerRecoveryPolicy;

            return obj;
        }


        public virtual object DeepClone()
        {
            // The new Settings builds default nested objects, which DeepClone(Settings) then
            // replaces.
            return DeepClone(new Settings());
        }
		
		/// <summary>
		/// Passing true stops serialization of both Ethernet interfaces, and passing false allows
		/// it again.
		/// </summary>
		public void SetExcludePropertiesFromSerialization(bool excluded)
		{
			propertiesExcludedFromSerialization = excluded;
		}
		
		/// <summary>
		/// Follows the ShouldSerialize{PropertyName} convention, which serializers that honor it
		/// check before writing EthernetInterface1; the next method does the same for
		/// EthernetInterface2.
		/// </summary>
		public bool ShouldSerializeEthernetInterface1()
		{
			return !propertiesExcludedFromSerialization;
		}
		
		public bool ShouldSerializeEthernetInterface2()
		{
			return !propertiesExcludedFromSerialization;
		}
		#endregion
		#endregion
	}
}
