using System;
using System.Threading;
using System.Threading.Tasks;

namespace SV2Client
{
    /// <summary>
    /// This interface defines the launch interface of the SV2 client library. It includes a member to provide a snapshot indication of
    /// the current set of SV2 devices (both encoders and decoders) that are managed by this instance. In addition, this interface also
    /// defines methods that allow a client of the library to add individual units by address, for example when the devices are on a
    /// subnet different from the system host.
    /// </summary>
    public interface IUnitsMonitor : IDisposable
    {
        /// <summary>
        /// This is the current snapshot of all of the available SV2 units discovered at the point this property is read.
        /// </summary>
        UnitSnapshot[] Units { get; }

        /// <summary>
        /// This is current exclusion rules in place at the moment.
        /// </summary>
        IExcludedUnits Exclusion { get; }
        
        /// <summary>
        /// Configure a progress that will be notified as units are added and removed. 
        /// </summary>
        void RegisterProgress(IProgress<UnitProgressSnapshot> progress);

        /// <summary>
        /// Remove registration of a progressor notifier for unit add/remove notifications
        /// </summary>
        /// <param name="progress">Instance to remove</param>
        void UnregisterProgress(IProgress<UnitProgressSnapshot> progress);

        /// <summary>
        /// This method will add a unit manually using an IP address or computer name and return true if operation succeeds.
        /// </summary>
        /// <param name="unitTypeUrn">Specifies the unit type as encoder or decoder</param>
        /// <param name="uri">Unit's URI</param>
        /// <param name="cancelToken">Cancellation to abort manual scanning of IP address</param>
        /// <returns>True if unit was found at the specified IP address and was successfully added in the enpoints list</returns>
        [Obsolete("Use instead the method overload taking a UnitURI instead of a string URI")]
        Task<bool> TryAddUnitAsync(string unitTypeUrn, Uri uri, CancellationToken cancelToken);
        /// <summary>
        /// This is the preferred overload; the one taking System.Uri is marked obsolete, so calling
        /// it raises a compiler warning. Both return only true or false, so a caller cannot tell an
        /// empty address from one that is in use or that holds an incompatible unit.
        /// TryAddUnitWithOutcomeAsync reports those cases as separate UnitDiscoveryState values.
        /// </summary>
        Task<bool> TryAddUnitAsync(string unitTypeUrn, UnitUri uri, CancellationToken cancelToken);

        /// <summary>
        /// This method will add a unit manually using an IP address or computer name and return the outcome of the discovery
        /// attempt directly rather than relying on the snapshot system to report if the unit is found.
        /// </summary>
        /// <param name="unitTypeUrn">Specifies the unit type as encoder or decoder</param>
        /// <param name="uri">Unit's URI</param>
        /// <param name="cancelToken">Cancellation to abort manual scanning of IP address</param>
        /// <returns>The discovery state reached for the specified address</returns>
        Task<UnitDiscoveryState> TryAddUnitWithOutcomeAsync(string unitTypeUrn, UnitUri uri, CancellationToken cancelToken);

        /// <summary>
        /// This method will remove a unit forcibly
        /// </summary>
        /// <param name="uuid">Unit's uuid</param>
        /// <param name="cancelToken">Cancellation to abort remove unit process</param>
        Task RemoveUnitAsync(string uuid, CancellationToken cancelToken); 

        /// <summary>
        /// This task adds units using the details (uri and uuid) of previously known units, so that they do not have to be
        /// rediscovered from scratch.
        /// </summary>
        /// <param name="knownUnits">The known unit information added to the discovery system</param>
        Task AddKnownUnitsAsync(System.Collections.Generic.IEnumerable<KnownUnit> knownUnits);

        /// <summary>
        /// This method converts the current unit snapshot entries to a list of known units, suitable for passing back to
        /// AddKnownUnitsAsync() on a later initialization.
        /// </summary>
        KnownUnit[] GetKnownUnitsFromSnapshots();
    }
}
