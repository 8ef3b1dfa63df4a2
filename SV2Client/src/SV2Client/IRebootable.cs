using System.Threading;
using System.Threading.Tasks;
using SV2.Types;

namespace SV2Client
{
    /// <summary>
    /// There are two reboot paths. RebootAsync takes a cancellation token and returns a Result,
    /// while ForceRebootAsync takes neither and also needs the MAC address.
    /// </summary>
    public interface IRebootable
    {
        /// <summary>
        /// This Method returns 'true' if session credentials have been set for reboot. If credentials are not set (if 
        /// credentials are invalid) it returns 'false'. 
        /// </summary>
        bool AreCredentialsSet { get; }

        /// <summary>
        /// Take the current detected unit and reboot its underlying encoder/decoder hardware.
        /// </summary>
        /// <param name="uuid">UUID of endpoint to reboot</param>
        /// <param name="uri">Uri of endpoint to reboot</param>
        /// <param name="cancelToken">Cancellation token for reboot task</param>
        /// <returns>The embedded result of the reboot operation</returns>
        // ReSharper disable once InconsistentNaming
        Task<Result> RebootAsync(string uuid, UnitUri uri, CancellationToken cancelToken);

        /// <summary>
        /// This is a destructive, time-unchecked reboot convenience method
        /// </summary>
        /// <param name="physicalAddress">MAC address of unit to reboot</param>
        /// <param name="uri">Uri of endpoint to reboot</param>
        /// <param name="uuid">UUID of endpoint to reboot</param>
        Task ForceRebootAsync(string physicalAddress, UnitUri uri, string uuid);
    }
}
