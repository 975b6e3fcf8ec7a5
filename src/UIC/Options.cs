namespace UIC
{
    // The user's UI settings, with their defaults.
    public static class Options
    {
        public enum EColorScheme
        {
            Classic = 0,
            Dark = 1,
            DarkGray = 2,
            Day = 3,
            Green = 4,
            Light = 5,
            Red = 6,
            Steel = 7
        }

        public static EColorScheme ColorScheme = EColorScheme.Classic;

        // The skin file (in the skins folder); empty: no skin.
        public static string SkinFileName = "";

        // The OSD's alpha 0..255; below 0: the skin's or the colour scheme's.
        public static int OsdTransparency = -1;

        // The focused item is marked in a strong colour.
        public static bool bHiContrastFocus = false;
    }
}
