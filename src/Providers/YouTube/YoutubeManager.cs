namespace Providers.YouTube
{
    // The YouTube client the program uses, and its streams mode.
    public static class YoutubeManager
    {
        // Only muxed streams (video and audio in one); GlobalCPC.bYoutubeMixedOnly is this flag.
        public static bool g_bOnlyMixedMode;

        public static YoutubeBaseWrapper g_YoutubeWrapper;

        public static void SetYoutubeWrapper(YoutubeBaseWrapper wrapper)
        {
            g_YoutubeWrapper = wrapper;
        }
    }
}
