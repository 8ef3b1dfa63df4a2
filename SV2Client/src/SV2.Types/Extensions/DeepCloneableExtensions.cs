/*
 * Returns a typed deep clone, or null for null input or a non-T clone.
 */
namespace SV2.Types.Extensions
{
    public static class DeepCloneableExtensions
    {
        public static T DeepCloneInferred<T>(this T obj) where T : class, IDeepCloneable
        {
            return obj?.DeepClone() as T;
        }
    }
}
