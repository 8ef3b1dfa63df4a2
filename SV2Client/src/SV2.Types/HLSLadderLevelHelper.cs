/*
 * Builds an adaptive-streaming ladder of frame sizes and bitrates from a source video size and
 * bitrate. BuildLadderSizes always puts the source size first. For a standard aspect ratio it then
 * picks smaller rungs from the static preset table; for any other ratio it scales repeatedly by
 * about 0.707. It then pads the list to the requested count by repeating the last rung.
 * GetLadderLevels turns each size into a settings entry whose bitrate is scaled by pixel area, and
 * GetLadderLevel builds that whole list to return one entry. The preset table is filled once by
 * the static constructor and is only read afterwards.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace SV2.Types
{
    /// <summary>
    /// A Helper class that assists with the calculation of HLS Ladder Levels.
    /// </summary>
    public class HLSLadderLevelsHelper
    {
        /// <summary>
        /// The preset encoding levels
        /// </summary>
        private static List<Tuple<AspectRatio, int, int>> presetEncodingLevels;

        /// <summary>
        /// Initializes static members of the <see cref="HLSLadderLevelsHelper"/> class.
        /// </summary>
        static HLSLadderLevelsHelper()
        {
            // Within each aspect ratio the entries run from largest to smallest, and
            // BuildLadderSizes relies on that order: after filtering, index 0 is the largest
            // preset below the source and count - 1 is the smallest.
            presetEncodingLevels = new List<Tuple<AspectRatio, int, int>>();
            presetEncodingLevels.Add(Tuple.Create(AspectRatio.Aspect16by9, 3840, 2160));
            presetEncodingLevels.Add(Tuple.Create(AspectRatio.Aspect16by9, 1920, 1080));
            presetEncodingLevels.Add(Tuple.Create(AspectRatio.Aspect16by9, 1280, 720));
            presetEncodingLevels.Add(Tuple.Create(AspectRatio.Aspect16by9, 960, 540));
            presetEncodingLevels.Add(Tuple.Create(AspectRatio.Aspect16by9, 640, 360));
            presetEncodingLevels.Add(Tuple.Create(AspectRatio.Aspect16by9, 480, 270));
            presetEncodingLevels.Add(Tuple.Create(AspectRatio.Aspect16by9, 416, 234));
            presetEncodingLevels.Add(Tuple.Create(AspectRatio.Aspect16by9, 256, 144));

            presetEncodingLevels.Add(Tuple.Create(AspectRatio.Aspect4by3, 3200, 2400));
            presetEncodingLevels.Add(Tuple.Create(AspectRatio.Aspect4by3, 1600, 1200));
            presetEncodingLevels.Add(Tuple.Create(AspectRatio.Aspect4by3, 1280, 1024));
            presetEncodingLevels.Add(Tuple.Create(AspectRatio.Aspect4by3, 640, 480));
            presetEncodingLevels.Add(Tuple.Create(AspectRatio.Aspect4by3, 320, 240));
            presetEncodingLevels.Add(Tuple.Create(AspectRatio.Aspect4by3, 240, 180));
            presetEncodingLevels.Add(Tuple.Create(AspectRatio.Aspect4by3, 160, 120));

            presetEncodingLevels.Add(Tuple.Create(AspectRatio.Aspect16by10, 2560, 1600));
            presetEncodingLevels.Add(Tuple.Create(AspectRatio.Aspect16by10, 1680, 1050));
            presetEncodingLevels.Add(Tuple.Create(AspectRatio.Aspect16by10, 1280, 800));
            presetEncodingLevels.Add(Tuple.Create(AspectRatio.Aspect16by10, 960, 600));
            presetEncodingLevels.Add(Tuple.Create(AspectRatio.Aspect16by10, 768, 480));
            presetEncodingLevels.Add(Tuple.Create(AspectRatio.Aspect16by10, 640, 400));
            presetEncodingLevels.Add(Tuple.Create(AspectRatio.Aspect16by10, 480, 300));
            presetEncodingLevels.Add(Tuple.Create(AspectRatio.Aspect16by10, 384, 240));
            presetEncodingLevels.Add(Tuple.Create(AspectRatio.Aspect16by10, 240, 150));
        }

        /// <summary>
        /// Possible values of Aspect ratio.
        /// </summary>
        public enum AspectRatio
        {
            /// <summary>
            /// Represents 16:9 ratio
            /// </summary>
            Aspect16by9 = 0,

            /// <summary>
            /// Represents 4:3 ratio 
            /// </summary>
            Aspect4by3 = 1,

            /// <summary>
            /// Represents 16:10 ratio 
            /// </summary>
            Aspect16by10 = 2,

            /// <summary>
            /// Represents other than standard ratio
            /// </summary>
            AspectNotStandard = 3
        }

        /// <summary>
        /// Gets the ladder level.
        /// </summary>
        /// <param name="requiredLadderLevelIndex">Index of the required as per desired quality.
        /// It should match Size parameter.</param>
        /// <param name="maxLadderCount">The maximum ladder count.</param>
        /// <param name="sourceVideoSize">Size of the source video.</param>
        /// <param name="sourceBitRate">The source bit rate.</param>
        /// <returns>HLSLadderLevel representing ladder level sitting at particular index</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">requiredLadderLevelIndex
        /// Ladder Step index is out of range.</exception>
        public static HLSLadderLevelSettings GetLadderLevel(
            int requiredLadderLevelIndex, 
            int maxLadderCount, 
            Size sourceVideoSize,
            int sourceBitRate)
        {
            // Only the upper bound is checked here; a negative index passes and is rejected by the
            // list indexer further down.
            if (requiredLadderLevelIndex >= maxLadderCount)
            {
                throw new ArgumentOutOfRangeException(
                    "requiredLadderLevelIndex",
                    string.Format(
                        "{0} exceeds {1} which is {2}.",
                        requiredLadderLevelIndex,
                        nameof(maxLadderCount),
                        maxLadderCount));
            }

            // The full ladder is built just to pick one rung, so for example index 1 of a 3-rung
            // ladder for a 1920x1080 source yields the 1280x720 entry.
            return GetLadderLevels(maxLadderCount, sourceVideoSize, sourceBitRate)[requiredLadderLevelIndex];
        }

        /// <summary>
        /// Gets the ladder levels.
        /// </summary>
        /// <param name="maxLadderCount">The maximum ladder count.</param>
        /// <param name="sourceVideoSize">Size of the source video.</param>
        /// <param name="sourceBitRate">The source bit rate.</param>
        /// <returns>List of available ladder levels</returns>
        /// <exception cref="System.InvalidOperationException">Unable to generate ladder levels.</exception>
        public static List<HLSLadderLevelSettings> GetLadderLevels(
            int maxLadderCount, 
            Size sourceVideoSize,
            int sourceBitRate)
        {
            // For any maxLadderCount of 1 or more, the padding in BuildLadderSizes returns exactly
            // that many sizes.
            var ladderLevelSizes = BuildLadderSizes(maxLadderCount, sourceVideoSize);
            var ladderLevels = new List<HLSLadderLevelSettings>();
            // The copied source size is the reference area passed to every bitrate calculation.
            var sourceSize = sourceVideoSize?.DeepClone() as Size;
            var index = 0;

            foreach (var size in ladderLevelSizes)
            {
                // The first size is the caller's own source object, and padded rungs share one
                // reference, so each level gets its own Size object.
                var ladderVideoSize = new Size { Width = size.Width, Height = size.Height };

                // LadderIndex counts up from 0 in ladder order, so index 0 is always the
                // source-sized rung.
                ladderLevels.Add(new HLSLadderLevelSettings
                {
                    LadderVideoSize = ladderVideoSize,
                    VideoBitRate = GetBitRate(sourceSize, ladderVideoSize, (uint)sourceBitRate),
                    LadderIndex = index++,
                    LadderCount = maxLadderCount
                });
            }

            if (ladderLevels.Count() < maxLadderCount)
            {
                throw new InvalidOperationException("Unable to generate ladder levels.");
            }

            return ladderLevels;
        }

        /// <summary>
        /// Builds the size of the adaptive ladder, calculate the count of possible ladder points with given bit rate.
        /// </summary>
        /// <param name="maxLadderStepCount">The maximum ladder step count.</param>
        /// <param name="sourceVideoSize">Size of the source video.</param>
        /// <returns>List of sizes</returns>
        public static List<Size> BuildLadderSizes(
            int maxLadderStepCount, 
            Size sourceVideoSize)
        {
            // For example, 1920x1080 gives 1920*9 = 17280 and 1080*16 = 17280, so it is classed as
            // 16:9.
            var aspectRatio = CalculateAspectRatio(sourceVideoSize.Width, sourceVideoSize.Height);
            var selectedLadderSizes = new List<Size>();
            {
                // The source size itself is always the top rung, whatever the aspect ratio.
                selectedLadderSizes.Add(sourceVideoSize);
                if (aspectRatio == AspectRatio.AspectNotStandard)
                {
                    // Scaling each side by about 1/sqrt(2) roughly halves the pixel area per rung;
                    // each side is rounded up to a multiple of 16. For example, 1000x700 becomes
                    // 720x496, then 512x352.
                    var ratio = 0.707107; // 2^(1/2)/2
                    int newWidth = (int)Math.Ceiling(sourceVideoSize.Width * ratio / 16) * 16;
                    int newHeight = (int)Math.Ceiling(sourceVideoSize.Height * ratio / 16) * 16;

                    // A candidate is added only while the height is above 120 and the requested
                    // count is not reached, so a rung of height 120 or less is never produced
                    // here.
                    while (selectedLadderSizes.Count < maxLadderStepCount && newHeight > 120)
                    {
                        selectedLadderSizes.Add(new Size { Width = newWidth, Height = newHeight });
                        newWidth = (int)Math.Ceiling((newWidth * ratio) / 16) * 16;
                        newHeight = (int)Math.Ceiling((newHeight * ratio) / 16) * 16;
                    }
                }
                else
                {
                    // Only presets of the same ratio whose height is strictly below the source
                    // height qualify. For a 1920x1080 source that leaves six 16:9 sizes, from
                    // 1280x720 down to 256x144.
                    var content = presetEncodingLevels
                        .Where(i => i.Item1 == aspectRatio
                                    && i.Item3 < sourceVideoSize.Height);
                    var possibleSizesList = content.ToList();
                    var count = possibleSizesList.Count();
                    // The source already fills one slot, so each case adds maxLadderStepCount - 1
                    // presets, mixing the largest and the smallest.
                    if (possibleSizesList.Count() >= maxLadderStepCount)
                    {
                        // distribute ladders logically! Could be better if we had device profile!
                        switch (maxLadderStepCount)
                        {
                            // Two rungs: the source plus the largest preset below it, for example
                            // 1920x1080 and 1280x720.
                            case 2:
                                selectedLadderSizes.Add(new Size
                                {
                                    Width = possibleSizesList[0].Item2,
                                    Height = possibleSizesList[0].Item3
                                });
                                break;
                            // Three rungs: the source, the largest preset and the smallest preset,
                            // for example 1920x1080, 1280x720 and 256x144.
                            case 3:
                                selectedLadderSizes.Add(new Size
                                {
                                    Width = possibleSizesList[0].Item2,
                                    Height = possibleSizesList[0].Item3
                                });
                                selectedLadderSizes.Add(new Size
                                {
                                    Width = possibleSizesList[count - 1].Item2,
                                    Height = possibleSizesList[count - 1].Item3
                                });
                                break;
                            // Four rungs: the two largest presets plus the smallest. They stay
                            // distinct because at least four presets qualified.
                            case 4:
                                selectedLadderSizes.Add(new Size
                                {
                                    Width = possibleSizesList[0].Item2,
                                    Height = possibleSizesList[0].Item3
                                });
                                selectedLadderSizes.Add(new Size
                                {
                                    Width = possibleSizesList[1].Item2,
                                    Height = possibleSizesList[1].Item3
                                });
                                selectedLadderSizes.Add(new Size
                                {
                                    Width = possibleSizesList[count - 1].Item2,
                                    Height = possibleSizesList[count - 1].Item3
                                });
                                break;
                            // Five rungs: the two largest and the two smallest presets after the
                            // source.
                            case 5:
                                selectedLadderSizes.Add(new Size
                                {
                                    Width = possibleSizesList[0].Item2,
                                    Height = possibleSizesList[0].Item3
                                });
                                selectedLadderSizes.Add(new Size
                                {
                                    Width = possibleSizesList[1].Item2,
                                    Height = possibleSizesList[1].Item3
                                });
                                selectedLadderSizes.Add(new Size
                                {
                                    Width = possibleSizesList[count - 2].Item2,
                                    Height = possibleSizesList[count - 2].Item3
                                });
                                selectedLadderSizes.Add(new Size
                                {
                                    Width = possibleSizesList[count - 1].Item2,
                                    Height = possibleSizesList[count - 1].Item3
                                });
                                break;
                            // Six rungs: the three largest and the two smallest presets after the
                            // source.
                            case 6:
                                selectedLadderSizes.Add(new Size
                                {
                                    Width = possibleSizesList[0].Item2,
                                    Height = possibleSizesList[0].Item3
                                });
                                selectedLadderSizes.Add(new Size
                                {
                                    Width = possibleSizesList[1].Item2,
                                    Height = possibleSizesList[1].Item3
                                });
                                selectedLadderSizes.Add(new Size
                                {
                                    Width = possibleSizesList[2].Item2,
                                    Height = possibleSizesList[2].Item3
                                });
                                selectedLadderSizes.Add(new Size
                                {
                                    Width = possibleSizesList[count - 2].Item2,
                                    Height = possibleSizesList[count - 2].Item3
                                });
                                selectedLadderSizes.Add(new Size
                                {
                                    Width = possibleSizesList[count - 1].Item2,
                                    Height = possibleSizesList[count - 1].Item3
                                });
                                break;
                            // For a count of 1 or less nothing is added, so only the source
                            // remains.
                            default:
                                if (maxLadderStepCount > 6)
                                {
                                    // Takes the largest presets in table order, leaving the last
                                    // slot for the smallest one. They cannot overlap because at
                                    // least maxLadderStepCount presets qualified.
                                    foreach (var item in possibleSizesList.Take(maxLadderStepCount - 2))
                                    {
                                        selectedLadderSizes.Add(new Size { Width = item.Item2, Height = item.Item3 });
                                    }

                                    selectedLadderSizes.Add(new Size
                                    {
                                        Width = possibleSizesList[count - 1].Item2,
                                        Height = possibleSizesList[count - 1].Item3
                                    });
                                }

                                break;
                        }
                    }
                    else
                    {
                        // With fewer presets than requested, every qualifying preset is used and
                        // the padding below makes up the difference.
                        foreach (var item in possibleSizesList)
                        {
                            selectedLadderSizes.Add(new Size { Width = item.Item2, Height = item.Item3 });
                        }
                    }
                }
            }
            {
                // fill other stream with lowest bit rate as per HLS compatibility!
                int fillsNeeded = maxLadderStepCount - selectedLadderSizes.Count;
                // When the list is already long enough, fillsNeeded is zero or negative and the
                // loop does nothing. For example, a 640x360 source with 6 rungs yields 640x360,
                // 480x270, 416x234 and 256x144, then 256x144 twice more.
                for (int i = 0; i < fillsNeeded; i++)
                {
                    // The padding adds the same Size reference again rather than a copy. The list
                    // is never empty at this point because the source was added first.
                    selectedLadderSizes.Add(selectedLadderSizes[selectedLadderSizes.Count() - 1]);
                }
            }

            return selectedLadderSizes;
        }

        /// <summary>
        /// Gets the bit rate.
        /// </summary>
        /// <param name="sourceVideoSize">Size of the source video.</param>
        /// <param name="videoSize">Size of the video.</param>
        /// <param name="sourceBitRate">The source bit rate.</param>
        /// <returns>Calculated bit rate</returns>
        private static int GetBitRate(Size sourceVideoSize, Size videoSize, uint sourceBitRate)
        {
            // Splits the source bitrate into a video share (divided by 1.075 and truncated) and an
            // audio remainder. For example, 5,000,000 gives video 4,651,162 and audio 348,838.
            double videoBitRate = (uint)(sourceBitRate / 1.075);
            uint audioBitRate = sourceBitRate - (uint)videoBitRate;

            // Video bits per source pixel times the rung's pixel count, truncated, plus the
            // unchanged audio share, then rounded up to the next 1000. For example, with a
            // 1920x1080 source at 5,000,000 and a 1280x720 rung: 4,651,162 / 2,073,600 * 921,600 =
            // 2,067,183, plus 348,838 gives 2,416,021, which rounds up to 2,417,000.
            return (int)(Math.Ceiling(((((uint)((videoBitRate / (sourceVideoSize.Width * sourceVideoSize.Height))
                                                *videoSize.Height * videoSize.Width))
                                        + audioBitRate) / 1000.0d)) * 1000);
        }

        /// <summary>
        /// Calculates the aspect ratio based on width and height
        /// </summary>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <returns>Possible values of Aspect ratio</returns>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1129:DoNotUseDefaultValueTypeConstructor",
            Justification = "Need to create default.")]
        private static AspectRatio CalculateAspectRatio(int width, int height)
        {
            // Exact integer cross-multiplication avoids floating-point division, so any size that
            // is not an exact multiple falls through. For example, 1280x1024 matches none of the
            // checks and is classed as not standard. A 0x0 size satisfies this first test and is
            // classed as 16:9.
            if (width * 9 == height * 16)
            {
                return AspectRatio.Aspect16by9;
            }

            if (width * 10 == height * 16)
            {
                return AspectRatio.Aspect16by10;
            }

            if (width * 3 == height * 4)
            {
                return AspectRatio.Aspect4by3;
            }

            return AspectRatio.AspectNotStandard;
        }
    }
}
