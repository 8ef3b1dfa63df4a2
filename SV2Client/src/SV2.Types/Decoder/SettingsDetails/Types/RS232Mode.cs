/*
 * Modes for the RS232 port: disabled, conduit or TCP, with values zero to two.
 */
using System.Text;

namespace SV2.Types.Decoder.SettingsDetails.Types
{
    public enum RS232Mode
    {
        Disabled  = 0,
        Conduit   = 1,
        Tcp       = 2
    }
}
