using System;
using System.Collections.Generic;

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

        // The font size in percent of the platform's.
        public static int FontSize = 100;

        // The step of the volume keys, in percent.
        public static int VolumeStep = 5;

        // The menu is on the right of the window (on the left when false).
        public static bool RightMenuMode = false;

        // Moving past the last item of a list or row goes on at the first one.
        public static bool bCyclicMoving = true;

        // Raised when the app menu header is switched on or off.
        public static event Action OnShowAppMenuHeaderChanged;

        // The equalizer: the chosen preset (0: none, off) and the user preset's band values.
        public static short EqualizerPreset = 0;
        public static List<short> UserPresetValues = new List<short>();

        // The equalizer bands in the radio panel, and the spectrum in each panel.
        public static bool bShowRadioEqualizer = false;
        public static bool bTvSpectrumVisible = false;
        public static bool bRadioLendscapeSpectrumVisible = false;
        public static bool bRadioPortretSpectrumVisible = false;
    }
}
