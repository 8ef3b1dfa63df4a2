using System.Threading;
using System.Threading.Tasks;


namespace SV2Client.Internal
{
    /// <summary>
    /// Abstracts parts of UnitClient from UnitContactManager to directly probe delected units
    /// </summary>
    internal interface IUnitContactClient

    {
        /// <summary>
        /// Contacts the unit at the endpoint indicated by the argument Uri to determine the running state of the unit
        /// </summary>
        Task<UnitPresenceEntry> ContactUnitAsync(string unitTypeUrn, UnitUri uri, CancellationToken cancellationToken);
    }
}
