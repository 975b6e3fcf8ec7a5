namespace UIC.OptionsElements
{
    // The video options the playback panels read: OpenGL rendering and the overscan (a percent cut at the edges).
    public static class VideoOptionsManager
    {
        public static bool bUseOpenGl = false;
        public static int OverscanPercent = 0;

        // The zoom factor that hides the overscan of a video of this width.
        public static float GetOverscanValue(int videoWidth)
        {
            return 1f + OverscanPercent / 100f;
        }
    }
}
