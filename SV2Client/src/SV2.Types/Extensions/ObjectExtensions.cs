/*
 * A null test by reference, so no overloaded == operator is consulted.
 */
namespace SV2.Types.Extensions
{
    public static class ObjectExtensions
    {
        public static bool IsNull(this object obj)
        {
            return ReferenceEquals(obj, null);
        }
    }
}
