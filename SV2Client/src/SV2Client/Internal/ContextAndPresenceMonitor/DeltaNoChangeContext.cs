namespace SV2Client.Internal
{
    /// <summary>
    /// Returned by a context retriever when the marks the unit answered show that nothing changed since the last context.
    /// </summary>
    internal sealed class DeltaNoChangeContext
    {
        public static readonly DeltaNoChangeContext Instance = new DeltaNoChangeContext();

        /// <summary>
        /// Private so that Instance is the only one, and callers can test for it by reference.
        /// </summary>
        private DeltaNoChangeContext()
        {
        }
    }
}
