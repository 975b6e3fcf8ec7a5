using Providers.YouTube;

namespace CPC.Customization
{
    public static partial class GlobalCPC
    {
        // Only muxed YouTube streams: one flag with YoutubeManager.g_bOnlyMixedMode (WPFLoading sets it by this name).
        public static bool bYoutubeMixedOnly
        {
            get { return YoutubeManager.g_bOnlyMixedMode; }
            set { YoutubeManager.g_bOnlyMixedMode = value; }
        }
    }
}
