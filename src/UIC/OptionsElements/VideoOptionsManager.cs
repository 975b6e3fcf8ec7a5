namespace UIC.OptionsElements
{
    // The video options the playback panels read: OpenGL rendering, the overscan (a percent cut at the edges),
    // the display's pixel ratio.
    public static class VideoOptionsManager
    {
        public static bool bUseOpenGl = false;
        public static int OverscanPercent = 0;
        // The width of a pixel over its height on the display (1: square pixels).
        public static double PixelRatioScale = 1;

        // The zoom factor that hides the overscan of a video of this width.
        public static float GetOverscanValue(int videoWidth)
        {
            return 1f + OverscanPercent / 100f;
        }

        // The factor the video's ratio is divided by for the display's pixels.
        public static double GetPixelRatioScale(DisplayState ds)
        {
            return PixelRatioScale;
        }
    }
}
