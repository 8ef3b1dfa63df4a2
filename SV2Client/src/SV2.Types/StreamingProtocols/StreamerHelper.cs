/*
 * Lets callers treat streamer modules uniformly: one check recognizes a closed Streamer<T> for any
 * settings type, and the getters return the settings either as the shared base type or as
 * HLSSettings. GetBaseSettings knows six protocol settings types and returns null for any other
 * type, or for null input.
 */
namespace SV2.Types
{
    public static class StreamerHelper
    {
        /// <summary>
        /// module must not be null, because GetType is called on it. Only a type constructed
        /// directly from Streamer&lt;&gt; passes; a non-generic subclass of a Streamer&lt;X&gt; is
        /// not a constructed generic type, so it returns false.
        /// </summary>
        public static bool IsAStreamerModule(IModule module)
        {
            var type = module.GetType();
            return
                type.IsConstructedGenericType &&
                type.GetGenericTypeDefinition() == typeof(Streamer<>);
        }

        public static StreamingProtocolSettingsBase GetBaseSettings(IModule streamer)
        {
            if (streamer is Streamer<MPEG2TSSettings> MPEG2TSStreamer)
            {
                return MPEG2TSStreamer.Settings;
            }
            if (streamer is Streamer<SRTSettings> SRTStreamer)
            {
                return SRTStreamer.Settings;
            }
            if (streamer is Streamer<RTPSettings> RTPStreamer)
            {
                return RTPStreamer.Settings;
            }
            if (streamer is Streamer<RTMPSettings> RTMPStreamer)
            {
                return RTMPStreamer.Settings;
            }
            if (streamer is Streamer<RTSPSettings> RTSPStreamer)
            {
                return RTSPStreamer.Settings;
            }
            if (streamer is Streamer<HLSSettings> HLSStreamer)
            {
                return HLSStreamer.Settings;
            }

            return null;
        }

        /// <summary>
        /// Returns null for a null or non-HLS streamer.
        /// </summary>
        public static HLSSettings GetHLSSettings(IModule streamer)
        {
            return (streamer as Streamer<HLSSettings>)?.Settings;
        }
    }
}
