namespace Garvevik.Types
{
    /// <summary>
    /// A type that can make a deep copy of itself.
    /// </summary>
    public interface IDeepCloneable
    {
        /// <summary>
        /// Callers cast the returned object back to its own type, as Result does for InnerResult.
        /// </summary>
        object DeepClone();
    }
}
