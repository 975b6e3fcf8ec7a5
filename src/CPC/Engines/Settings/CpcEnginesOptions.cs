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
    }
}
