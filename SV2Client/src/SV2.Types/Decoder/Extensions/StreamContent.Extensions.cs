/*
 * Classifies stream content by its generic module type: four NetReceiver settings variants count
 * as network receivers and two FileReader variants as file readers. NetReceiverSettings returns
 * the Settings of whichever NetReceiver variant matches, typed as the common base, or null for
 * anything else, including null input.
 */
using SV2.Types.Decoder.Execution;
using SV2.Types.Extensions;
using System.Text;

namespace SV2.Types.Decoder.Extensions
{
    public static class StreamContentExtensions
    {
        public static bool IsNetReceiver(this IStreamContent streamContent)
        {
            // Only these four settings variants are recognised, and null input gives false.
            return streamContent is NetReceiver<NetReceiverSettingsRTSP>
                || streamContent is NetReceiver<NetReceiverSettingsRTP>
                || streamContent is NetReceiver<NetReceiverSettingsMP2TS>
                || streamContent is NetReceiver<NetReceiverSettingsSRT>;
        }

        public static bool IsFileReader(this IStreamContent streamContent)
        {
            return streamContent is FileReader<FileSettingsLocalStorage> || streamContent is FileReader<FileSettingsUSB>;
        }

        public static NetReceiverSettingsBase NetReceiverSettings(this IStreamContent streamContent)
        {
            // Stays null when no type test below matches. The branch order does not matter because
            // the four types are distinct.
            NetReceiverSettingsBase destinationSettings = null;
            if (streamContent is NetReceiver<NetReceiverSettingsMP2TS> netReceiverMp2Ts)
            {
                destinationSettings = netReceiverMp2Ts.Settings;
            }
            else if (streamContent is NetReceiver<NetReceiverSettingsSRT> netReceiverSrt)
            {
                destinationSettings = netReceiverSrt.Settings;
            }
            else if (streamContent is NetReceiver<NetReceiverSettingsRTSP> netReceiverRtsp)
            {
                destinationSettings = netReceiverRtsp.Settings;
            }
            else if (streamContent is NetReceiver<NetReceiverSettingsRTP> netReceiverRtp)
            {
                destinationSettings = netReceiverRtp.Settings;
            }

            return destinationSettings;
        }
    }
}
