/*
 * Models an SSDP device as a UUID, URN, URI and a sequence of address/integer pairs, with value
 * equality over all four members. Both operators and Equals(object) route to Equals(Device), and
 * GetHashCode feeds the same members, in a fixed order, into HashCodeBuilder. DeepClone copies the
 * URI and the list so the clone does not share those references.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace PELVELIN.SSDP
{
    public class Device
    {
        public string Uuid { get; set; }
        public string Urn { get; set; }
        public Uri Uri { get; set; }
        public IEnumerable<Tuple<IPAddress, int>> ListOfAddressAndAge { get; set; }

        public static bool operator ==(Device left, Device right)
        {
            // A null left operand gives true only when right is also null; otherwise the typed
            // Equals(Device) does the comparison.
            return left?.Equals(right) ?? right is null;
        }

        public static bool operator !=(Device left, Device right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            // A non-Device argument becomes null here, so it compares unequal.
            return Equals(obj as Device);
        }

        public Device DeepClone()
        {
            // Strings are shared because they are immutable; the list is copied into a new List,
            // but its tuples are the same instances as in the source.
            return new Device
            {
                Uuid = Uuid,
                Urn = Urn,
                Uri = Uri == null ? null : new UriBuilder(Uri).Uri,
                ListOfAddressAndAge = ListOfAddressAndAge?.Select(p => p).ToList()
            };
        }

        public bool Equals(Device other)
        {
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            if (other is null)
            {
                return false;
            }

            if (Uuid == other.Uuid &&
                Urn == other.Urn)
            {
                // URIs are compared by their string form, so two null URIs match.
                if (Uri?.ToString() == other.Uri?.ToString())
                {
                    // A null list equals only another null list, so an empty list and a null one
                    // are unequal; pairs are compared in order.
                    return (ListOfAddressAndAge == null && other.ListOfAddressAndAge == null) ||
                           (ListOfAddressAndAge != null && other.ListOfAddressAndAge != null &&
                            ListOfAddressAndAge.SequenceEqual(other.ListOfAddressAndAge));
                }
            }

            return false;
        }

        public override int GetHashCode()
        {
            var hash = new HashCodeBuilder();
            hash.Add(Uuid);
            hash.Add(Urn);
            hash.Add(Uri);
            // This resolves to the sequence overload, so each pair is hashed in turn; a null list
            // adds nothing.
            hash.Add(ListOfAddressAndAge);
            return hash;
        }

        public override string ToString()
        {
            // Null members render as empty text between the separators, and a null list gives an
            // empty last field.
            return string.Join(", ", Uuid, Urn, Uri,
                string.Join(" ", ListOfAddressAndAge ?? Enumerable.Empty<Tuple<IPAddress, int>>()));
        }
    }
}
