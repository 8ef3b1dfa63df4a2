/*
 * Ranks pixel formats by an integer score and compares a format against a reference by that score.
 */
namespace SV2.Types
{
    public static class PixelFormatExtensions {
        /// <summary>
        /// Returns true only when format scores strictly higher than referenceFormat; equal scores
        /// return false.
        /// </summary>
        public static bool IsPixelFormatSubOptimal(this PixelFormat format, PixelFormat referenceFormat) {
            var referenceFormatScore = GetPixelFormatScore(referenceFormat);
            var formatScore = GetPixelFormatScore(format);

            return referenceFormatScore < formatScore;
        }

        // See: https://developer.apple.com/library/content/documentation/QuickTime/QTFF/QTFFChap3/qtff3.html#//apple_ref/doc/uid/TP40000939-CH205-75770
        private static int GetPixelFormatScore(PixelFormat format) {
            // The score is a family value shifted left six bits, with the lowest bit set for the
            // 10-bit variants. YUV420_8bits gives 0b10010000 << 6 = 9216 and YUV420_10bits gives
            // 9217, so YUV420_10bits against a YUV420_8bits reference counts as sub-optimal.
            // Unknown and unlisted formats score 0.
            int formatFamilyScore = 0;
            int formatFamilySubscore = 0;

            switch (format) {
                case PixelFormat.YUV400_8bits:
                    formatFamilyScore = 0b10000000 << 6;
                    break;
                case PixelFormat.YUV400_10bits:
                    formatFamilyScore = 0b10000000 << 6;
                    formatFamilySubscore = 0b1;
                    break;
                case PixelFormat.YUV420_8bits:
                    formatFamilyScore = 0b10010000 << 6;
                    break;
                case PixelFormat.YUV420_10bits:
                    formatFamilyScore = 0b10010000 << 6;
                    formatFamilySubscore = 0b1;
                    break;
                case PixelFormat.YUV422_8bits:
                    formatFamilyScore = 0b10010100 << 6;
                    break;
                case PixelFormat.YUV444_8bits:
                    formatFamilyScore = 0b10101000 << 6;
                    break;
                case PixelFormat.Unknown:
                    break;
            }

            return formatFamilyScore | formatFamilySubscore;
        }
    }
}
