/*
 * Compares rectangles exactly, or edge by edge within a tolerance given in decimal places.
 */
using ServiceStack;
using System;
using System.Collections.Generic;

namespace SV2.Types
{
    [Api(Description = "Rectangle comparer that also provides a precision parameter.")]
    public class RectangleDoubleEqualityComparer : IEqualityComparer<RectangleDouble>
    {
        private int decimals;

        /// <summary>
        /// The int.MaxValue default means exact comparison; any other value must lie in 0 to 15 for
        /// Math.Round.
        /// </summary>
        public RectangleDoubleEqualityComparer(int decimals = int.MaxValue)
        {
            this.decimals = decimals;
        }

        private bool RoundingEnabled => decimals != int.MaxValue;

        public bool Equals(RectangleDouble x, RectangleDouble y)
        {
            if (RoundingEnabled)
            {
                // Edge differences are rounded, so with decimals 2, Lefts 1.004 and 1.001 differ
                // by 0.003, which rounds to 0 and counts as equal.
                return Math.Round(x.Left - y.Left, decimals) == 0.0
                    && Math.Round(x.Top - y.Top, decimals) == 0.0
                    && Math.Round(x.Right - y.Right, decimals) == 0.0
                    && Math.Round(x.Bottom - y.Bottom, decimals) == 0.0;
            }
            else
            {
                return x.Equals(y);
            }
        }

        public int GetHashCode(RectangleDouble obj)
        {
            // Equal rectangles under tolerance can have different per-edge hashes, so all
            // rectangles share hash 0.
            return RoundingEnabled ? 0 : obj.GetHashCode();
        }
    }
}
