namespace SV2.Helpers
{
    /// <summary>
    /// Helpers of the SV2 types. The types import this namespace but use none of its helpers.
    /// </summary>
    internal static class TypeHelpers
    {
    }
}
