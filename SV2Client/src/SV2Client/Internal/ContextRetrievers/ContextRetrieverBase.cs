using System;
using System.Threading;
using System.Threading.Tasks;

namespace SV2Client.Internal
{
    /// <summary>
    /// Common part of the context retrievers (one per URN family). The first call, and the first call after a failure,
    /// asks the unit for its whole context and reports it; the later calls send the marks of the last context and
    /// report DeltaNoChangeContext.Instance when the marks the unit answers show no change.
    /// The marks are kept in the family's context request (TRequest), which the monitor saves and loads.
    /// </summary>
    internal abstract class ContextRetrieverBase<TRequest> : IContextRetriever where TRequest : class, new()
    {
        private bool contextReported;

        protected ContextRetrieverBase(IRestWebServiceClient client, object retrieveContext)
        {
            Client = client;
            // A saved object of another type, or null, gives a fresh TRequest instead of failing.
            Marks = retrieveContext as TRequest ?? new TRequest();
        }

        protected IRestWebServiceClient Client { get; private set; }

        protected TRequest Marks { get; private set; }

        public TimeSpan DeltaPollDelayBeforeNextCall
        {
            get { return TimeSpan.FromSeconds(1); }
        }

        public TimeSpan DefaultDelayBeforeNextCall
        {
            get { return TimeSpan.FromSeconds(2); }
        }

        public async Task<object> RetrieveNewContextAsync(CancellationToken cancelToken)
        {
            object context;
            try
            {
                // Asks for the whole context until one has been reported, so the first answer is
                // never turned into a no-change.
                context = await RetrieveAsync(!contextReported, cancelToken).ConfigureAwait(false);
            }
            catch
            {
                // After a failure the next call asks for the whole context again.
                contextReported = false;
                throw;
            }
            // A null answer or a no-change leaves the flag as it was.
            if (context != null && context != DeltaNoChangeContext.Instance)
            {
                contextReported = true;
            }
            return context;
        }

        public object SaveContextRetrieverMarks()
        {
            // Returns the live object, which later calls go on changing.
            return Marks;
        }

        public void LoadContextRetrieverMarks(object contextRequest)
        {
            // An object of another type, or null, keeps the current marks.
            Marks = contextRequest as TRequest ?? Marks;
        }

        /// <summary>
        /// Asks the unit for its context: the whole context when wholeContext is set, else what changed since the marks.
        /// </summary>
        /// <returns>The context, DeltaNoChangeContext.Instance, or null when the unit gave none.</returns>
        protected abstract Task<object> RetrieveAsync(bool wholeContext, CancellationToken cancelToken);
    }
}
