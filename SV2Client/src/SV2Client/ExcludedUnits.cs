/*
 * Keeps three lists of exclusion rules behind one lock: unit UUIDs, normalized IPv4 addresses and
 * IPv4 range texts. It uses them to decide whether a unit is excluded. Every exclude call, every
 * restore that removes something, and RestoreAll change the lists under the lock and then invoke
 * the constructor's callback outside it, so the owner can react to the new rules. IsExcluded
 * matches a UUID case-insensitively, or any IPv4 host of the unit's URIs against the addresses and
 * ranges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SV2Client
{
    /// <summary>
    /// The exclusion rules of a UnitsMonitor: UUIDs, IPv4 addresses and IPv4 address ranges ("first-last/mask").
    /// Each change is handed to the monitor, which removes the units now excluded and adds back those restored.
    /// </summary>
    internal sealed class ExcludedUnits : IExcludedUnits
    {
        private readonly object sync = new object();
        private readonly List<string> uuids = new List<string>();
        private readonly List<string> addresses = new List<string>();
        private readonly List<string> ranges = new List<string>();
        private readonly Func<CancellationToken, Task> rulesChangedAsync;

        public ExcludedUnits(Func<CancellationToken, Task> rulesChangedAsync)
        {
            this.rulesChangedAsync = rulesChangedAsync;
        }

        /// <summary>
        /// Each getter returns a copy taken under the lock, so callers can enumerate it while the
        /// rules change.
        /// </summary>
        public string[] ExcludedUuids { get { lock (sync) { return uuids.ToArray(); } } }

        public string[] ExcludedAddresses { get { lock (sync) { return addresses.ToArray(); } } }

        public string[] ExcludedRanges { get { lock (sync) { return ranges.ToArray(); } } }

        public Task ExcludeUuidsAsync(IEnumerable<string> uuids, CancellationToken cancelToken)
        {
            // UUIDs are only trimmed, not validated. Their case is kept as given, and matching
            // ignores it.
            return ExcludeAsync(this.uuids, uuids.Select(p => p.Trim()), cancelToken);
        }

        public Task ExcludeUuidAsync(string uuid, CancellationToken cancelToken)
        {
            return ExcludeUuidsAsync(new[] { uuid }, cancelToken);
        }

        public Task<bool> RestoreUuidAsync(string uuid, CancellationToken cancelToken)
        {
            return RestoreAsync(uuids, uuid.Trim(), cancelToken);
        }

        public Task ExcludeIpAddressesAsync(IEnumerable<string> addresses, CancellationToken cancelToken)
        {
            // Each address is parsed and stored in the form IPV4Address.ToString gives, which is
            // the same form IsExcluded builds from a unit's host.
            return ExcludeAsync(this.addresses, addresses.Select(ParseAddress), cancelToken);
        }

        public Task ExcludeIpAddressAsync(string address, CancellationToken cancelToken)
        {
            return ExcludeIpAddressesAsync(new[] { address }, cancelToken);
        }

        public Task<bool> RestoreIpAddressAsync(string address, CancellationToken cancelToken)
        {
            return RestoreAsync(addresses, ParseAddress(address), cancelToken);
        }

        public Task ExcludeIpAddressRangesAsync(IEnumerable<string> ranges, CancellationToken cancelToken)
        {
            return ExcludeAsync(this.ranges, ranges.Select(ParseRange), cancelToken);
        }

        public Task ExcludeIpAddressRangeAsync(string range, CancellationToken cancelToken)
        {
            return ExcludeIpAddressRangesAsync(new[] { range }, cancelToken);
        }

        public Task<bool> RestoreIpAddressRangeAsync(string range, CancellationToken cancelToken)
        {
            return RestoreAsync(ranges, ParseRange(range), cancelToken);
        }

        public Task RestoreAllAsync(CancellationToken cancelToken)
        {
            lock (sync)
            {
                uuids.Clear();
                addresses.Clear();
                ranges.Clear();
            }
            // The callback runs even when the lists were already empty.
            return rulesChangedAsync(cancelToken);
        }

        /// <summary>
        /// True when the unit's UUID, or one of its IPv4 addresses, is excluded.
        /// </summary>
        public bool IsExcluded(string uuid, UnitUri uri)
        {
            lock (sync)
            {
                // A null or empty UUID skips this test and falls through to the address checks.
                if (!string.IsNullOrEmpty(uuid) && uuids.Contains(uuid, StringComparer.OrdinalIgnoreCase))
                {
                    return true;
                }
                // A null uri, or one with no URIs, gives no addresses, so the result rests on the
                // UUID alone. Hosts that are not IPv4, such as names, are skipped.
                foreach (Uri address in uri?.Uris ?? Enumerable.Empty<Uri>())
                {
                    // Ranges are kept as text and parsed again on every check, so a range that
                    // does not parse matches nothing.
                    if (IPV4Address.TryParse(address.Host, out IPV4Address ipv4Address) &&
                        (addresses.Contains(ipv4Address.ToString()) ||
                         ranges.Any(p => IPV4AddressRange.TryParse(p, out IPV4AddressRange range) && range.Contains(ipv4Address))))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private static string ParseAddress(string address)
        {
            if (!IPV4Address.TryParse(address?.Trim(), out IPV4Address ipv4Address))
            {
                throw new ArgumentException("Not an IPv4 address: " + address, nameof(address));
            }
            return ipv4Address.ToString();
        }

        private static string ParseRange(string range)
        {
            if (!IPV4AddressRange.TryParse(range?.Trim(), out IPV4AddressRange _))
            {
                throw new ArgumentException("Not an IPv4 address range (first-last/mask): " + range, nameof(range));
            }
            return range.Trim();
        }

        private Task ExcludeAsync(List<string> rules, IEnumerable<string> items, CancellationToken cancelToken)
        {
            lock (sync)
            {
                // ToList runs the lazy trimming or parsing of the whole batch before anything is
                // added. One invalid address or range therefore throws ArgumentException and
                // leaves the rules unchanged, with no callback.
                foreach (string item in items.ToList())
                {
                    // Duplicates are skipped case-insensitively, also within one batch: ["abc", "
                    // ABC "] trims to "abc" and "ABC" and adds only "abc".
                    if (!rules.Contains(item, StringComparer.OrdinalIgnoreCase))
                    {
                        rules.Add(item);
                    }
                }
            }
            // Called even when every item was already present.
            return rulesChangedAsync(cancelToken);
        }

        private async Task<bool> RestoreAsync(List<string> rules, string item, CancellationToken cancelToken)
        {
            int removed;
            lock (sync)
            {
                removed = rules.RemoveAll(p => string.Equals(p, item, StringComparison.OrdinalIgnoreCase));
            }
            // Only an actual removal notifies the owner. The result tells the caller whether the
            // rule existed.
            if (removed > 0)
            {
                await rulesChangedAsync(cancelToken).ConfigureAwait(false);
            }
            return removed > 0;
        }
    }
}
