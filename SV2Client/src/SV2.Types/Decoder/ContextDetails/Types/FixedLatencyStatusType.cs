/*
 * Status of a fixed-latency setting: Ok, or one of three kinds of failure.
 */
using System.Text;

namespace SV2.Types.Decoder.ContextDetails.Types
{ 
    public enum FixedLatencyStatusType
    {
        Ok,
        FailLatencyOutOfRange,
        FailConfigurationNotSupported,
        FailUnexpected
    }
}
