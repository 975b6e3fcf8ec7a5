namespace CPC.Engines.Settings
{
    // Audio/video settings.
    public static class AVSettings
    {
        // The user's scale of the subtitles (1 = as the stream gives them).
        public static double SubtitlesScale = 1.0;

        // The text subtitles' colours (ARGB): the letters, their outline, and the box behind them when bSubtititlesBackRect.
        public static uint SubtitlesColor = 0xFFFFFFFF;
        public static uint SubtitlesPerimeterColor = 0xFF000000;
        public static uint SubtitlesBackRectColorARGB = 0x80000000;
        public static bool bSubtititlesBackRect;

        public static event System.Action OnSubtitlesColorChanged;
    }
}
