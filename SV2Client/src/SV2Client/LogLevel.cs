/*
 * Log levels, each on its own hex digit. Larger values are more verbose, and Debug is the largest.
 */
namespace SV2Client
{
    public enum LogLevel
    {
        None = 0x0000,
        Fatal = 0x0001,
        Error = 0x0010,
        Warning = 0x0100,
        Info = 0x1000,
        Debug = 0x10000
    }
}
