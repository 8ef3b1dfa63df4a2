/*
 * Tolerance checks for doubles: two relative tests divide the difference by the larger magnitude,
 * and one rounds the absolute difference to a given number of decimals.
 */
using System;

namespace SV2.Types.Decoder.Extensions
{
    public static class DoubleExtensions
    {
        public static bool PpmCompare(this double left, double right, double tolerance = 0.00025)
        {
            // For 1000 and 1000.2 the ratio is 0.2 / 1000.2, about 0.0002, which is under the
            // default 0.00025, so they count as equal.
            return left == right || Math.Abs(left - right) / Math.Max(Math.Abs(left), Math.Abs(right)) < tolerance;
        }

        public static bool PrecisionCompare(this double left, double right, int decimals)
        {
            return Math.Round(Math.Abs(left - right), decimals) == 0;
        }

        public static bool PpmLessThanCompare(this double left, double right, double tolerance = 0.00025)
        {
            // Because the numerator is signed, any left below right passes, and a larger left
            // passes only within the tolerance.
            return left == right || (left - right) / Math.Max(Math.Abs(left), Math.Abs(right)) < tolerance;
        }
    }
}
