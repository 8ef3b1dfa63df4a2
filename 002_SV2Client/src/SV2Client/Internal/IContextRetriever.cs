using System.Threading;
using System.Threading.Tasks;

namespace SV2Client.Internal
{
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
    }
}
