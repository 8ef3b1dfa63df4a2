/*
 * Compares strings ordinally but treats null and empty as equal, so null matches "".
 */
namespace SV2.Types.Extensions
{
    public static class StringExtensions
    {
        public static bool EqualIgnoreNullOrEmpty(this string value1, string value2)
        {
            return (string.IsNullOrEmpty(value1) && string.IsNullOrEmpty(value2)) ||
                   (string.Equals(value1, value2));
        }
    }
}
