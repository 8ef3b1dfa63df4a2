/*
 * Clamps an EncoderAudioSettings to AAC encoder limits, changing the object in place.
 * EnforceConstraints first moves a non-LC profile to LC when the sampling rate is outside
 * 32000–48000 Hz. It then asks GetMaxBitrate for the ceiling under the resulting profile and
 * clamps Bitrate between MinimumBitrate and that ceiling. Its return value reports whether
 * anything was changed. Exceptions from GetMaxBitrate, for a bad channel count, an out-of-range
 * rate or an unknown profile, pass straight out of EnforceConstraints.
 */
namespace SV2.Types
{ 
    using System;

    //-------------------------------------------------------------------
    public static class AudioEncodingConstraints
    {
        //-------------------------------------------------------------------
        /// <summary>
        /// Specifies minimum audio compression encoding bit-rate, in kbit/s.
        /// </summary>
        public static readonly int MinimumBitrate = 32;

        //-------------------------------------------------------------------
        /// <summary>
        /// Specifies minimum sampling rate for AAC format with
        /// AACProfile.LC.
        /// </summary>
        public static readonly int MinimumSamplingRateSupportedByAACProfileLC = 8000;

        //-------------------------------------------------------------------
        /// <summary>
        /// Specifies maximum sampling rate for AAC format with
        /// AACProfile.LC.
        /// </summary>
        public static readonly int MaximumSamplingRateSupportedByAACProfileLC = 128000;

        //-------------------------------------------------------------------
        /// <summary>
        /// Specifies minimum sampling rate for AAC format with
        /// AACProfile.HE1.
        /// </summary>
        public static readonly int MinimumSamplingRateSupportedByAACProfileHEV1 = 32000;

        //-------------------------------------------------------------------
        /// <summary>
        /// Specifies maximum sampling rate for AAC format with
        /// AACProfile.HE1.
        /// </summary>
        public static readonly int MaximumSamplingRateSupportedByAACProfileHEV1 = 48000;

        //-------------------------------------------------------------------
        /// <summary>
        /// Specifies minimum sampling rate for AAC format with
        /// AACProfile.HE2.
        /// </summary>
        public static readonly int MinimumSamplingRateSupportedByAACProfileHEV2 = 32000;

        //-------------------------------------------------------------------
        /// <summary>
        /// Specifies maximum sampling rate for AAC format with
        /// AACProfile.HE2.
        /// </summary>
        public static readonly int MaximumSamplingRateSupportedByAACProfileHEV2 = 48000;

        //-------------------------------------------------------------------
        public static int GetMaxBitrate(
            int samplingRate, int channelCount, AACProfile encodingProfile)
        {
            // The channel count is checked before the profile, so zero or negative channels throw
            // for every profile, including HEV2, whose formula does not use the count.
            if (channelCount < 1)
            {
                throw new ArgumentOutOfRangeException(
                    "channelCount",
                    channelCount,
                    "Channel count must be 1 or above");
            }

            switch (encodingProfile)
            {
                case (AACProfile.HEV1):
                    if (samplingRate < MinimumSamplingRateSupportedByAACProfileHEV1
                        || samplingRate > MaximumSamplingRateSupportedByAACProfileHEV1)
                    {
                        throw new ArgumentOutOfRangeException(
                            "samplingRate",
                            samplingRate,
                            "Sampling rate outside valid range ofr AACProfile.HEV1");
                    }
                    // Integer division truncates; for example, 44100 Hz stereo gives 3 * 44100 * 2
                    // = 264600, and 264600 / 1000 = 264 kbit/s.
                    return 3 * samplingRate * channelCount / 1000;

                case (AACProfile.HEV2):
                    if (samplingRate < MinimumSamplingRateSupportedByAACProfileHEV2
                        || samplingRate > MaximumSamplingRateSupportedByAACProfileHEV2)
                    {
                        throw new ArgumentOutOfRangeException(
                            "samplingRate",
                            samplingRate,
                            "Sampling rate outside valid range ofr AACProfile.HEV2");
                    }
                    // The ceiling depends on the rate alone; 48000 Hz gives 144 kbit/s whether the
                    // stream has one channel or six.
                    return 3 * samplingRate / 1000; // channel count effectively ignored

                case (AACProfile.LC):
                    if (samplingRate < MinimumSamplingRateSupportedByAACProfileLC
                        || samplingRate > MaximumSamplingRateSupportedByAACProfileLC)
                    {
                        throw new ArgumentOutOfRangeException(
                            "samplingRate",
                            samplingRate,
                            "Sampling rate outside valid range ofr AACProfile.LC");
                    }
                    // LC allows twice the HEV1 factor per channel; 48000 Hz stereo gives 6 * 48000
                    // * 2 / 1000 = 576 kbit/s.
                    return 6 * samplingRate * channelCount / 1000;
                default:
                    // This branch throws for any profile value other than HEV1, HEV2 and LC.
                    throw new ArgumentException(
                        "Invalid encoding profile: " + encodingProfile.ToString(),
                        "encodingProfile");
            }
        }

        //-------------------------------------------------------------------
        public static bool EnforceConstraints(
            EncoderAudioSettings audioSettings,
            int samplingRate,
            int sampleSize,
            int channelCount)
        {
            if (audioSettings == null)
            {
                throw new ArgumentNullException("audioSettings");
            }

            bool constraintsEnforced = false;

            // The HEV1 range is tested for every non-LC profile, which also covers HEV2 because
            // its limits are the same 32000–48000 Hz. For example, HEV1 at 22050 Hz becomes LC,
            // and the stereo ceiling is then 6 * 22050 * 2 / 1000 = 264.
            if (audioSettings.Profile != AACProfile.LC)
            {
                // with HEV1 and HEV2 profiles it all comes down
                // to compliance with sampling rate, nothing else

                if (samplingRate < MinimumSamplingRateSupportedByAACProfileHEV1
                    || samplingRate > MaximumSamplingRateSupportedByAACProfileHEV1)
                {
                    // sample rate out of acceptable ranges
                    // try switching the profile
                    audioSettings.Profile = AACProfile.LC;
                    constraintsEnforced = true;
                }
            }

            // This call must follow the profile switch so the ceiling matches the profile that
            // will actually be used. An LC rate outside 8000–128000 Hz, or a non-LC profile other
            // than HEV1 and HEV2, still throws here.
            int maxBitrate = GetMaxBitrate(
                samplingRate,
                channelCount,
                audioSettings.Profile);

            // The floor is tested first, so a bitrate below 32 is raised and never also compared
            // with the ceiling. The lowest ceiling any valid input can produce is 48 (LC, 8000 Hz,
            // mono), so the floor never exceeds the ceiling.
            if (audioSettings.Bitrate < MinimumBitrate)
            {
                audioSettings.Bitrate = MinimumBitrate;
                constraintsEnforced = true;
            }
            else if (audioSettings.Bitrate > maxBitrate)
            {
                audioSettings.Bitrate = maxBitrate;
                constraintsEnforced = true;
            }

            // This is true if the profile or the bitrate was changed; the caller's settings object
            // already holds the new values.
            return constraintsEnforced;
        }
    }
}
