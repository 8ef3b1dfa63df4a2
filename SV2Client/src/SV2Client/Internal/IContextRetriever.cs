using System;
using System.Threading;
using System.Threading.Tasks;

namespace SV2Client.Internal
{
    /// <summary>
    /// Implementations keep state between calls: what one call returns depends on what earlier
    /// calls saw. RetrieveNewContextAsync may return null or DeltaNoChangeContext.Instance as well
    /// as a context.
    /// </summary>
    internal interface IContextRetriever
    {
        /// <summary>
        /// Asks the unit to retrieve contexts that have not been seen before.
        /// </summary>
        Task<object> RetrieveNewContextAsync(CancellationToken cancelToken);

        /// <summary>
        /// Returns an opaque object holding the marks left behind by the context retriever, so that a later instance can be
        /// told which contexts were already retrieved and processed.
        /// </summary>
        object SaveContextRetrieverMarks();

        /// <summary>
        /// Restores the marks previously returned by SaveContextRetrieverMarks().
        /// </summary>
        /// <param name="contextRequest">Object originally returned by SaveContextRetrieverMarks()</param>
        void LoadContextRetrieverMarks(object contextRequest);

        /// <summary>
        /// Wait before the next call when the last one asked to call again soon (the unit was busy or failed).
        /// </summary>
        TimeSpan DeltaPollDelayBeforeNextCall { get; }

        /// <summary>
        /// Wait before the next call after a normal answer.
        /// </summary>
        TimeSpan DefaultDelayBeforeNextCall { get; }
    }
}
