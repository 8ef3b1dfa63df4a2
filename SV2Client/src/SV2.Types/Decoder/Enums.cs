using System.Text;

namespace SV2.Types.Decoder
{
    public enum PixelFormat
    {
        /// <summary>
        /// Sits outside the range of the hardware codes below.
        /// </summary>
        Unknown = -1,

        YUV420_8bits = 0x00,
        YUV422_8bits = 0x01,
        YUV444_8bits = 0x02,
        YUV420_10bits = 0x03,
        YUV400_8bits = 0x08,
        YUV400_10bits = 0x09,
        /// <summary>
        /// These aliases share values with the YUV400 members. Either name parses to the same
        /// value, but which name ToString returns for it is not defined.
        /// </summary>
        Ufix8_4_0_0 = YUV400_8bits,
        Ufix10_4_0_0 = YUV400_10bits,
    }
    public enum PixelFormatModeOperation
    {
        UseAutomaticPixelFormat,
        UseExplicitPixelFormat
    }

    public enum LatencyMode
    {
        None = 0,        // Gets assigned when mode is unset
        Low = 1,         // Bias towards minimizing picture latency where possible
        Forced = 2,      // MediaStream Latency setting is used literally as expected
        Synchronized = 3
    }

    public enum VideoOutModeOperation
    {
        UseAttachedMonitorPreferredMode,
        UseExplicitVideoParameters
    }

    public enum ScalingType
    {
        NoScale,
        ScaleToFit,
        ScaleToFill,
    }

    public enum StreamState
    {
        Ready,
        Playing,
        Lost,
        InvalidConfig
    }
}
