using System.Threading;
using System.Threading.Tasks;
using SV2.Types;

namespace SV2Client
{
    /// <summary>
    /// The unit is addressed by both UUID and URI, as in IRebootable, and the outcome comes back as
    /// a Result.
    /// </summary>
    public interface ITimeAdjustable
    {
        /// <summary>
        /// Set the encoder's time function to the argument time value
        /// </summary>
        /// <param name="uuid">Unique UUID for the particular unit</param>
        /// <param name="uri">URI Endpoint info for the particular unit</param>
        /// <param name="time">The time to set</param>
        /// <param name="cancellationToken">Cancellation token for cancellable tasks</param>
        Task<Result> SetTimeAsync(string uuid,UnitUri uri, SystemTime time, CancellationToken cancellationToken);
    }
}
