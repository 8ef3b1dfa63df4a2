/*
 * Maps StreamingProtocol values to lowercase scheme strings by member name, and back. Parsing
 * ignores case, so "RTSP" and "rtsp" give the same value, and Enum.Parse throws on unknown names.
 */
using System;
using System.Text;

namespace SV2.Types.Decoder.Extensions
{
    public static class StreamingProtocolExtensions
    {
        public static string ToScheme(this StreamingProtocol protocol)
        {
            var enumType = protocol.GetType();
            return Enum.GetName(enumType, protocol).ToLower();
        }

        public static StreamingProtocol ToStreamingProtocol(this string scheme)
        {
            return (StreamingProtocol)Enum.Parse(typeof(StreamingProtocol), scheme, true);
        }
    }
}
