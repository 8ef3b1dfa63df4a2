using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SV2Client
{
    /// <summary>
    /// This class provides access to the current set of exclusion rules (UUIDs and IP addresses). Besides providing lists of active
    /// items in each of these lists, it can add and remove any and all of those items.
    /// </summary>
    public interface IExcludedUnits
    {
        /// <summary>
        /// This is the combined set of active excluded UUIDs
        /// </summary>
        string[] ExcludedUuids { get; }

        /// <summary>
        /// This is the combined set of active excluded IP v4 addresses
        /// </summary>
        string[] ExcludedAddresses { get; }

        /// <summary>
        /// This is the combined set of active excluded IP v4 address ranges
        /// </summary>
        string[] ExcludedRanges { get; }

        /// <summary>
        /// Add new UUIDs to the current set of exclusion rules.
        /// </summary>
        /// <param name="uuids">These UUIDs to add</param>
        /// <returns>An awaitable task for this operation</returns>
        Task ExcludeUuidsAsync(IEnumerable<string> uuids, CancellationToken cancelToken);

        /// <summary>
        /// Add one UUID at a time to the exclusion rules.
        /// </summary>
        /// <param name="uuid">Single UUID to add</param>
        /// <returns>An awaitable task for this operation</returns>
        Task ExcludeUuidAsync(string uuid, CancellationToken cancelToken);

        /// <summary>
        /// Stop excluding a single UUID device
        /// </summary>
        /// <param name="uuid">The specific UUID to remove from the exclusion rules</param>
        /// <returns>An awaitable task that indicates the UUID is no longer excluded</returns>
        Task<bool> RestoreUuidAsync(string uuid, CancellationToken cancelToken);

        /// <summary>
        /// Add multiple IP addresses to the current exclusion rules.
        /// </summary>
        /// <param name="addresses">IP addresses to exclude</param>
        /// <returns>An awaitable task for this operation</returns>
        Task ExcludeIpAddressesAsync(IEnumerable<string> addresses, CancellationToken cancelToken);

        /// <summary>
        /// Add a singleIP address to the current exclusion rules
        /// </summary>
        /// <param name="address">IP address to exclude</param>
        /// <returns>An awaitable task for this operation</returns>
        Task ExcludeIpAddressAsync(string address, CancellationToken cancelToken);

        /// <summary>
        /// Stop excluding a single IP Address from the current exclusion rules.
        /// </summary>
        /// <param name="address">The IP address to remove from exclusion rules.</param>
        /// <returns>An awaitable task for this operation</returns>
        Task<bool> RestoreIpAddressAsync(string address, CancellationToken cancelToken);

        /// <summary>
        /// Exclude multiple IP Address ranges
        /// </summary>
        /// <param name="ranges">These IP address ranges to exclude</param>
        /// <returns>An awaitable task for this operation</returns>
        Task ExcludeIpAddressRangesAsync(IEnumerable<string> ranges, CancellationToken cancelToken);

        /// <summary>
        /// Exclude a single IP address range.
        /// </summary>
        /// <param name="range">The IP range to exclude</param>
        /// <returns>An awaitable task for this operation</returns>
        Task ExcludeIpAddressRangeAsync(string range, CancellationToken cancelToken);

        /// <summary>
        /// Stop excluding one IP address range from the current exclusion rules.
        /// </summary>
        /// <param name="range">The range to restore</param>
        /// <returns>An awaitable task for this operation</returns>
        Task<bool> RestoreIpAddressRangeAsync(string range, CancellationToken cancelToken);

        /// <summary>
        /// Clear any and all exclusion rules
        /// </summary>
        /// <returns>An awaitable task for this operation</returns>
        Task RestoreAllAsync(CancellationToken cancelToken);
    }
}
