/*
 * Keeps one unit's addresses in an ordered list, which may hold a DNS name alongside IPv4 and IPv6
 * forms, and picks one of them as Primary according to PreferredHostNameType. A DNS entry is
 * chosen first in both branches. Among IP entries, the preferred family is tried first, and for
 * IPv6 a non-link-local entry is tried before a link-local one. Data-contract serialization stores
 * the list plus separate primary and secondary fields, which OnDeserialized merges into the list.
 * Equality and hashing depend on both the preference and the list order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Utilities.Internal.Shared;

namespace SV2Client
{
    [DataContract]
    public class UnitUri
    {
        /// <summary>
        /// Read only by OnDeserialized, which merges any deserialized value into uriList; the
        /// constructors add straight to the list.
        /// </summary>
        [DataMember]
        private readonly Uri primary;

        [DataMember]
        private readonly Uri secondary;

        [DataMember]
        private List<Uri> uriList = new List<Uri>();

        public UnitUri()
        {
            PreferredHostNameType = UriHostNameType.IPv4;
        }

        public UnitUri(string uri)
        {
            PreferredHostNameType = UriHostNameType.IPv4;

            // A null string leaves the list empty instead of throwing, while new Uri throws
            // UriFormatException on text that is not an absolute URI.
            if (uri != null)
            {
                Uri primary = new Uri(uri);

                uriList.Add(primary);
            }
        }

        public UnitUri(string uri, int port)
        {
            PreferredHostNameType = UriHostNameType.IPv4;

            if (uri != null)
            {
                Uri primary = new UriBuilder(uri) { Port = port }.Uri;

                uriList.Add(primary);
            }
        }

        /// <summary>
        /// A null Uri becomes a null string and therefore an empty list.
        /// </summary>
        public UnitUri(Uri uri) : this(uri?.ToString()) { PreferredHostNameType = UriHostNameType.IPv4; }

        public Uri Primary
        {
            get
            {
                if (PreferredHostNameType == UriHostNameType.IPv4)
                {
                    return TryResolveDns() ?? TryResolveIPv4() ?? TryResolveIPv6();
                }
                else
                {
                    return TryResolveDns() ?? TryResolveIPv6() ?? TryResolveIPv4();
                }
            }
        }

        public UnitUri AlternativeUri
        {
            // A DNS or IPv6 primary both map to IPv4. The result is null when no entry of the
            // other family exists.
            get { return WithPreferredHostNameType(Primary.HostNameType == UriHostNameType.IPv4 ? UriHostNameType.IPv6 : UriHostNameType.IPv4); }
        }

        public UriHostNameType PreferredHostNameType { get; set; }

        /// <summary>
        /// Returns a new list, so callers cannot change uriList through it.
        /// </summary>
        public IEnumerable<Uri> Uris { get { return uriList.Select(p => p).ToList(); } }

        public static bool operator ==(UnitUri left, UnitUri right)
        {
            // If both are null, or both are same instance, return true.
            if (ReferenceEquals(left, right))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (((object)left == null) || ((object)right == null))
            {
                return false;
            }

            return left.Equals(right);
        }

        public static bool operator !=(UnitUri left, UnitUri right) { return !(left == right); }

        /// <summary>
        /// Matching is by exact ToString text, and locateUri must not be null because ToString is
        /// called on it.
        /// </summary>
        public bool Contains(string locateUri) { return uriList.Find(x => x.ToString() == locateUri.ToString()) != null; }

        public override bool Equals(object obj) { return Equals(obj as UnitUri); }

        public bool Equals(UnitUri other)
        {
            // If object being compared to is null then there are no equal aspects so return false
            if ((object)other == null)
            {
                return false;
            }

            // If it's the same memory address then they must be equal so return true
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // If the objects are not of the same type then the return false
            if (GetType() != other.GetType())
            {
                return false;
            }

            if (PreferredHostNameType != other.PreferredHostNameType)
            {
                return false;
            }

            // Order matters: the same addresses added in a different order compare unequal.
            if (!uriList.SequenceEqual(other.uriList))
            {
                return false;
            }

            // Passed all checks, must be the same
            return true;
        }

        public override int GetHashCode()
        {
            int hash = 17;

            // Each step shifts and mixes the running hash before adding to it, so entry order
            // changes the result, consistent with the ordered comparison in Equals.
            hash = ((hash << 2) | (hash >> 30)) + PreferredHostNameType.GetHashCode();
            foreach (Uri uri in uriList)
            {
                hash = ((hash << 2) | (hash >> 30)) + uri?.GetHashCode() ?? 0;
            }

            return hash;
        }

        public UnitUri WithScheme(string scheme)
        {
            UnitUri unitUri = null;
            foreach (Uri uri in uriList)
            {
                UriBuilder uriBuilder = new UriBuilder(uri) { Scheme = scheme };
                Uri schemeUri = new Uri(uriBuilder.Uri.GetComponents(UriComponents.Scheme | UriComponents.Host, UriFormat.Unescaped));
                if (unitUri == null)
                {
                    // The first entry seeds the new instance, and later ones go through AddUri,
                    // which drops any that collapse to an address already present. An empty list
                    // yields null.
                    unitUri = new UnitUri(schemeUri);
                }
                else
                {
                    unitUri.AddUri(schemeUri);
                }
            }
            if (unitUri != null)
            {
                unitUri.PreferredHostNameType = PreferredHostNameType;
            }

            return unitUri;
        }

        public UnitUri WithPreferredHostNameType(UriHostNameType hostType)
        {
            UnitUri unitUri = null;
            // Returns null when no entry has the requested family; otherwise it returns a copy
            // with only the preference changed.
            if (uriList.Any(x => x.HostNameType == hostType))
            {
                unitUri = DeepClone();
                unitUri.PreferredHostNameType = hostType;
            }
            return unitUri;
        }

        public void AddUri(Uri newUri)
        {
            if (newUri != null)
            {
                if (!Contains(newUri.ToString()))
                {
                    // Stores a fresh Uri parsed from the text, not the caller's instance.
                    uriList.Add(new Uri(newUri.ToString()));
                }
            }
        }

        public Uri TryResolveDns() { return uriList.Find(x => x.HostNameType == UriHostNameType.Dns); }

        public Uri TryResolveIPv4() { return uriList.Find(x => x.HostNameType == UriHostNameType.IPv4); }

        public Uri TryResolveIPv6()
        {
            // A link-local IPv6 entry is used only when no other IPv6 entry exists.
            Uri IPv6Uri = uriList.Find(x => x.HostNameType == UriHostNameType.IPv6 && !IPAddressStringHelper.IsIPv6LinkLocalAddress(x.Host));
            if (string.IsNullOrWhiteSpace(IPv6Uri?.Host))
            {
                IPv6Uri = uriList.Find(x => x.HostNameType == UriHostNameType.IPv6);
            }
            return IPv6Uri;
        }

        [OnDeserialized]
        public void OnDeserialized(StreamingContext context)
        {
            // The serializer does not run field initializers, so a payload without uriList would
            // leave the field null here.
            if (uriList == null)
            {
                uriList = new List<Uri>();
            }

            if (primary != null)
            {
                AddUri(primary);
            }

            if (secondary != null)
            {
                AddUri(secondary);
            }
        }

        public virtual UnitUri DeepClone() { return DeepClone(new UnitUri()); }

        public override string ToString()
        {
            string uriString = string.Empty;

            if (TryResolveDns() != null)
            {
                // Each host is preceded by three spaces, so the text also starts with them, and
                // brackets around IP hosts are stripped.
                uriString = $"{uriString}   {TryResolveDns()?.Host}";
            }

            if (TryResolveIPv4() != null)
            {
                uriString = $"{uriString}   {TryResolveIPv4()?.Host?.TrimStart('[').TrimEnd(']')}";
            }

            if (TryResolveIPv6() != null)
            {
                uriString = $"{uriString}   {TryResolveIPv6()?.Host?.TrimStart('[').TrimEnd(']')}";
            }

            return uriString;
        }

        protected UnitUri DeepClone(UnitUri obj)
        {
            if ((object)obj == null)
            {
                return null;
            }

            obj.PreferredHostNameType = PreferredHostNameType;
            if (uriList != null)
            {
                foreach (Uri uri in uriList)
                {
                    // Each Uri is re-parsed from its text, so the clone shares no Uri objects with
                    // this instance.
                    obj.uriList.Add(new Uri(uri.ToString()));
                }
            }

            return obj;
        }
    }
}
