namespace UIC
{
    // The sample pictures of the screenshot mode (GlobalCPC.ScreenShortMode), shown instead of the video.
    public static class ScreenShotSamples
    {
        // The picture behind the video panel.
        public static string BackSSImageName = "";
    }
}
