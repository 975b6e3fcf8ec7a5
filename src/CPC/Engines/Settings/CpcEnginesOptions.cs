namespace CPC.Engines.Settings
{
    // The log levels of CpcEnginesOptions.LogEnabled.
    public static class ELogLevel
    {
        public const int Off = 0;
        public const int Normal = 1;
        public const int Detail = 2;
    }

    // The engines' options.
    public static class CpcEnginesOptions
    {
        // The log level, one of ELogLevel: the engines compare it as a number.
        public static int LogEnabled = ELogLevel.Off;

        // The sound at start: volume in percent and mute.
        public static int Volume100 = 100;
        public static bool Mute = false;

        // The picture's colour parameters (as the video colours controller keeps them).
        public static int Contrast = 50;
        public static int Saturation = 50;
        public static int Hue = 50;

        // Stop the engine when the app goes to the background, unless the platform can play there.
        public static bool bStopEngineInBackground = false;
        public static bool IsPlaybackInBackGroundIsPossible = false;
    }
}
