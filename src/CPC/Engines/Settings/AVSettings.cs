namespace CPC.Engines.Settings
{
    // Audio/video settings.
    public static class AVSettings
    {
        // The user's scale of the subtitles (1 = as the stream gives them).
        public static double SubtitlesScale = 1.0;
    }
}
