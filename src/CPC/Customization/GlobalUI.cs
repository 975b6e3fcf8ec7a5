namespace CPC.Customization
{
    // The UI's customization of this build.
    public static class GlobalUI
    {
        // The app's background is left transparent (the video shows through).
        public static bool bTransparentUiBackground = false;
    }
}
