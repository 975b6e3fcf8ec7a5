namespace CPC.Customization
{
    // What the program's build makes possible; the Windows program sets most of it at start (WPFLoading).
    public static partial class GlobalCPC
    {
        public enum EScreenShotMode
        {
            // Normal work, no store screenshots: logos shown (one value, two names in the files).
            Off = 0,
            None = Off,
            // Screenshots for the stores: neutral pictures, the channels' own logos hidden.
            NEUTRAL
        }

        public enum EExtProvidersMode
        {
            OnlyHTTPIfPossible
        }

        // The platform of this build: the Windows program.
        public static ECpcPlatform CpcPlatform = ECpcPlatform.Win32;

        public static bool IsAnyWindowsCpcPlatform
        {
            get { return CpcPlatform == ECpcPlatform.Win32 || CpcPlatform == ECpcPlatform.WinUI3 || CpcPlatform == ECpcPlatform.NetCore; }
        }

        // The program makes screenshots for the store (test pictures instead of video).
        public static EScreenShotMode ScreenShortMode = EScreenShotMode.Off;

        // The app's folder name under the user's data.
        public static string AppFolderName = "ProgTV";
        public static string VersionHistoryFileName = "";

        public static bool IsDVB;
        public static bool IsOpenMAXPossible;
        public static bool IsFFMpegPossible;
        public static bool IsWinCodecsMode;
        public static bool IsMPPlusHLSPossible;
        public static bool IsMediaPlayerPossible;
        public static bool Is3DPossible;
        public static bool IsLibVlcPossible;
        public static bool bYoutubeVOD;
        public static bool bVODPossible;
        public static bool bSupportMultiChannel2;
        public static bool bLogoPackSupport;
        public static EExtProvidersMode ExtProvidersMode;
    }
}
