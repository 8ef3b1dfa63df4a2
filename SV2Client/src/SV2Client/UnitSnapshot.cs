/*
 * Immutable point-in-time view of a unit's state, built inside the library and exposed through
 * readonly fields.
 */
using System;

namespace SV2Client
{
    public class UnitSnapshot
    {
        public readonly string Urn;
        public readonly string Uuid;
        public readonly bool IsPresent;
        [Obsolete("Use instead the UnitUri field")]
        public readonly Uri Uri;
        public readonly UnitUri UnitUri;
        public readonly bool IsReachedViaIPv6;
        public readonly UnitResponsiveness Responsiveness;
        public readonly UserPrivileges UserPrivileges;
        public readonly UnitCapabilities Capabilities;
        public readonly object Context;
        public readonly object DefaultSettings;
        public readonly string PhysicalAddress;
        public readonly string LastKnownFriendlyName;

        /// <summary>
        /// uri must not be null, because it is read twice here. The obsolete Uri field copies its
        /// Primary value. IsReachedViaIPv6 is true exactly when TryResolveIPv6 returns a non-null
        /// result, and is computed once at construction.
        /// </summary>
        internal UnitSnapshot(string urn, string uuid, bool isPresent, UnitUri uri, UnitResponsiveness responsiveness,
            UserPrivileges privileges, UnitCapabilities capabilities, object context, object defaultSettings,
            string physicalAddress, string lastKnownFriendlyName)
        {
            this.Urn = urn;
            this.Uuid = uuid;
            this.IsPresent = isPresent;
            this.Uri = uri.Primary;
            this.UnitUri = uri;
            this.Responsiveness = responsiveness;
            this.UserPrivileges = privileges;
            this.Capabilities = capabilities;
            this.Context = context;
            this.DefaultSettings = defaultSettings;
            this.PhysicalAddress = physicalAddress;
            this.LastKnownFriendlyName = lastKnownFriendlyName;
            this.IsReachedViaIPv6 = (uri.TryResolveIPv6() != null);
        }

        /// <summary>
        /// Joins URN, UUID and primary URI with colons; a null Urn or Uuid yields an empty segment,
        /// since interpolation prints null as nothing.
        /// </summary>
        public override string ToString()
        {
            return $"{this.Urn}:{this.Uuid}:{this.UnitUri.Primary}";
        }
    }
}
