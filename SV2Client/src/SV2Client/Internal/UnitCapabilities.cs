/*
 * Flag set of decode and encode abilities. Decoder and Encoder are aliases, and both bits together
 * give 3.
 */
using System;

namespace SV2Client
{
    [Flags]
    public enum UnitCapabilities
    {
        Unknown = 0,
        CanDecode = 1,
        CanEncode = 2,
        Decoder = CanDecode,
        Encoder = CanEncode
    }
}
