using System;
using System.Runtime.Serialization;
using ServiceStack;
using SV2.Types.Decoder.SettingsDetails;
using SV2.Types.Extensions;
using SV2.Types.Utilities;

namespace SV2.Types.Decoder.ContextDetails
{
    /// <summary>
    /// Decoder device settings.
    /// </summary>
    [Serializable]
    [DataContract]
    [Api( Description = "Decoder Device settings." )]
    public class Settings : IEquatable<Settings>,
                            IDeepCloneable
    {
#region Properties

#region Public Properties

        /// <summary>
        /// Gets or sets the name of the friendly.
        /// </summary>
        /// <value>
        /// The name of the friendly.
        /// </value>
        [DataMember]
        [ApiMember(
            Name = nameof( FriendlyName ), 
            Description = "Device Frienldy name." )]
        public string FriendlyName { get; set; }

        /// <summary>
        /// Gets or sets the ethernet interface.
        /// </summary>
        /// <value>
        /// The ethernet interface.
        /// </value>
        [DataMember]
        [ApiMember(
            Name = nameof( EthernetInterface ), 
            Description = "Device Network settings on Ethernet interface." )]
        public EthernetInterface EthernetInterface { get; set; }

        /// <summary>
        /// Gets or sets the pipeline.
        /// </summary>
        /// <value>
        /// The pipeline.
        /// </value>
        [DataMember]
        [ApiMember(
            Name = nameof( Pipeline ), 
            Description = "The audio/video processing pipeline." )]
        public Pipeline Pipeline { get; set; }

        /// <summary>
        /// Gets or sets the time settings.
        /// </summary>
        /// <value>
        /// The time settings.
        /// </value>
        [DataMember]
        [ApiMember(
            Name = nameof( TimeSettings ), 
            Description = "Device time settings." )]
        public TimeSettings TimeSettings { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [allow force reboot].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [allow force reboot]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        [ApiMember(
            Name = nameof( AllowForceReboot ), 
            Description = "Boolean value indicating whether or not the device can be forced to reboot." )]
        public bool AllowForceReboot { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="Settings"/> [disable power button].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [disable power button]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        [ApiMember(
            Name = nameof( DisablePowerButton ), 
            Description = "Boolean value indicating whether or not the power button is disabled." )]
        public bool DisablePowerButton { get; set; }

        /// <summary>
        /// Gets or sets the rs232.
        /// </summary>
        /// <value>
        /// The rs232.
        /// </value>
        [DataMember]
        [ApiMember(
            Name = nameof( Rs232 ), 
            Description = "Device RS232 settings.")]
        public SettingsDetails.Rs232Settings Rs232 { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [enable wake on lan].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [enable wake on lan]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        [ApiMember(
            Name = nameof( EnableWakeOnLan ), 
            Description = "Boolean value indicating whether or not wake-on-LAN is enabled." )]
        public bool EnableWakeOnLan { get; set; }

        /// <summary>
        /// Gets or sets the power recovery policy.
        /// </summary>
        /// <value>
        /// The power recovery policy.
        /// </value>
        [DataMember]
        [ApiMember(
            Name = nameof( PowerRecoveryPolicy ), 
            Description = "Device Power Recovery policy." )]
        [ApiAllowableValues( nameof( PowerRecoveryPolicy ), typeof( PowerRecoveryPolicy ) )]
        public PowerRecoveryPolicy PowerRecoveryPolicy { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [enable hdcp].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [enable hdcp]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        [ApiMember(
            Name = nameof( EnableHDCP ), 
            Description = "Boolean value indicating whether the HDCP is enabled or not." )]
        public bool EnableHDCP { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [enable EAP-TLS].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [enable eap tls]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(IsRequired = false)]
        [ApiMember(
            Name = nameof( EnableEapTls ), 
            Description = "Value indicating whether the EAP-TLS is enabled or not." )]
        public bool EnableEapTls { get; set; }

        /// <summary>
        /// Gets or sets the EAPOL version.
        /// </summary>
        /// <value>
        /// The EAPOL version.
        /// </value>
        [DataMember(IsRequired = false)]
        [ApiMember(
            Name = nameof( EapolVersion ), 
            Description = "Value indicating the EAP-TLS version." )]
        [ApiAllowableValues( nameof( EapolVersion ), typeof( EapolVersion ) )]
        public EapolVersion EapolVersion { get; set; } = EapolVersion.Version1;

        /// <summary>
        /// Gets or sets a value indicating whether [request friendly name as hostname].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [request friendly name as hostname]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        [ApiMember(
            Name = nameof( RequestFriendlyNameAsHostname ), 
            Description = "Boolean value indicating indicating whether the hostname is updated with the friendly name or not.")]
        public bool RequestFriendlyNameAsHostname { get; set; }
#endregion
#endregion
#region Operator Comparison

        /// <summary>
        /// Implements the == operator.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns></returns>
        public static bool operator ==( Settings left, Settings right )
        {
            // When left is null the result is true only if right is also null, so Equals is never
            // called on a null instance.
            return left?.Equals( right ) ?? right is null;
        }

        /// <summary>
        /// Implements the != operator.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns></returns>
        public static bool operator !=( Settings left, Settings right )
        { return !(left == right); }

#endregion
#region IEquatable

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other" /> parameter; otherwise, false.
        /// </returns>
        public bool Equals( Settings other )
        {
            // The pattern check skips the overloaded == operator, so this test does not go back
            // through Equals.
            if ( other is null ) { return false; }

            if ( ReferenceEquals( this, other ) ) { return true; }

            // Strings compare ordinally and case-sensitively, and the nested settings objects go
            // through their own == operators. EapolVersion is not in this chain; it is handled
            // below.
            bool result = FriendlyName == other.FriendlyName
                          && EthernetInterface == other.EthernetInterface
                          && Pipeline == other.Pipeline
                          && TimeSettings == other.TimeSettings
                          && AllowForceReboot == other.AllowForceReboot
                          && DisablePowerButton == other.DisablePowerButton
                          && Rs232 == other.Rs232
                          && EnableWakeOnLan == other.EnableWakeOnLan
                          && EnableHDCP == other.EnableHDCP
                          && EnableEapTls == other.EnableEapTls;

            // EapolVersion only counts while EAP-TLS is enabled. Both sides have the same flag by
            // now, so two instances with EAP-TLS off that differ only in EapolVersion are equal.
            if ( result && EnableEapTls )
            {
                result = EapolVersion == other.EapolVersion;
            }

            // Once an earlier member differs, result is false and these two members are not
            // compared.
            return result && RequestFriendlyNameAsHostname == other.RequestFriendlyNameAsHostname
                   && PowerRecoveryPolicy == other.PowerRecoveryPolicy;
        }

#endregion

#region Object overrides

        /// <summary>
        /// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals( object obj )
        {
            // Anything that is not a Settings, null included, gives false through the typed
            // overload.
            return Equals( obj as Settings );
        }

        /// <summary>
        /// Serves as the default hash function.
        /// </summary>
        /// <returns>
        /// A hash code for the current object.
        /// </returns>
        public override int GetHashCode()
        {
            // Equal instances must hash equally, so this adds every member Equals compares and
            // nothing that Equals ignores.
            var hash = new HashCodeBuilder();
            hash.Add( FriendlyName );
            hash.Add( EthernetInterface );
            hash.Add( Pipeline );
            hash.Add( TimeSettings );
            hash.Add( AllowForceReboot );
            hash.Add( DisablePowerButton );
            hash.Add( Rs232 );
            hash.Add( EnableWakeOnLan );
            hash.Add( PowerRecoveryPolicy );
            hash.Add( EnableHDCP );
            hash.Add( RequestFriendlyNameAsHostname );
            hash.Add( EnableEapTls );
            // This is added only while EAP-TLS is on, matching Equals. Adding it always would give
            // equal instances with different EapolVersion values different hash codes and break
            // dictionary and set lookups.
            if ( EnableEapTls ) { hash.Add( EapolVersion ); }
            return hash;
        }

#endregion
#region IDeepCloneable

        /// <summary>
        /// Creates a deep clone of this instance.
        /// </summary>
        /// <returns></returns>
        public object DeepClone()
        {
            if ( this == null ) { return null; }
            var pipeline = Pipeline?.DeepCloneInferred();
            // Strings are immutable and enums and booleans are values, so they are copied
            // directly. Nested settings objects are cloned, and null ones stay null. EapolVersion
            // is copied even with EAP-TLS off, so the copy keeps the stored value.
            return new Settings
            {
                FriendlyName = FriendlyName,
                EthernetInterface = EthernetInterface?.DeepCloneInferred(),
                Pipeline = pipeline,
                TimeSettings = TimeSettings?.DeepCloneInferred(),
                AllowForceReboot = AllowForceReboot,
                DisablePowerButton = DisablePowerButton,
                Rs232 = Rs232?.DeepCloneInferred(),
                EnableWakeOnLan = EnableWakeOnLan,
                PowerRecoveryPolicy = PowerRecoveryPolicy,
                EnableHDCP = EnableHDCP,
                EnableEapTls = EnableEapTls,
                EapolVersion = EapolVersion,
                RequestFriendlyNameAsHostname = RequestFriendlyNameAsHostname
            };
        }

#endregion
    }
}
