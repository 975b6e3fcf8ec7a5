namespace CPC.Engines.Settings
{
    // The playback engines' settings.
    public static class EnginesSettings
    {
        // The engines the channels can be played with.
        public enum EEngine
        {
            ProgEngine,
            VlcEngine,
            HybridTV,
        }

        public class LibVlcSettings
        {
            // The audio output device id (empty: libvlc's default).
            public string AudioDevice = "";
            public bool bUseHardware = true;
        }

        public class RecordSettings
        {
            public string m_Folder = "";
            public string m_SecondFolder = "";
        }

        public class TimeShiftSettings
        {
            public bool IsTimeshiftEnabled = true;
        }

        public static EEngine UsedEngine = EEngine.ProgEngine;
        public static bool bEnableSubtitles = true;
        // The network buffer of the players, in ms.
        public static int BufferingMS = 1000;
        public static LibVlcSettings LibVlc = new LibVlcSettings();
        public static RecordSettings Record = new RecordSettings();
        public static TimeShiftSettings TimeShift = new TimeShiftSettings();
    }
}
