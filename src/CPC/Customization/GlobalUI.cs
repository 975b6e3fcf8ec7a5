namespace CPC.Customization
{
    // The UI's customization of this build; the Windows program sets most of it at start (WPFLoading).
    public static class GlobalUI
    {
        // The app's background is left transparent (the video shows through).
        public static bool bTransparentUiBackground = false;

        // No own caption over the left menu.
        public static bool bNoProgTVUI = false;

        // The OSD's buttons are in its bottom line.
        public static bool bOsdButtonsInBottom = false;

        public static bool bHideChannelTypeLogos = false;

        public static bool bPossibleContextMenu = false;
        public static bool bNeedMinFullscreenAndCloseButtons = false;
        public static bool bImpossibleChangeOrientation = false;
        public static bool bDisableInstallApk = false;
        public static bool bPossibleLockOrientation = false;
        public static bool bPossibleEditList = false;
        public static bool bPossibleEqualizer = false;
        public static bool bPossibleAutoFitAppWindow = false;
        public static bool bIsBrightnessPossible = false;
        public static bool bDefault_ForceExitDialog = false;
        public static bool bPossibleSleep = false;
        public static bool bPossiblePowerOff = false;
        public static bool IsEpgGridPossible = false;
        public static bool IsGridChannelListPossible = false;
        public static string LastVersionOnSiteCfgPrefix = "";
    }
}
