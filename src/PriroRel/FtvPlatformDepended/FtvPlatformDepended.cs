using System.Collections.Generic;

namespace PriroRel
{
    // The platform's services for the Forms UI, set by the platform's code at start
    // (Windows: WpfPlatformUI; its own context menus only where the platform has none).
    static class FtvPlatformDepended
    {
        public static IPlatformUI PlatformUI;

        public static bool IsNeedUseMyContextPopupMenus;

        // Text measures and theme of the platform's own controls.
        public abstract class IPlatformUI
        {
            public abstract float GetFontDescentMinusAscent(float fontSize);

            // The widest of lines in label's font (wrapped at maxWidthOrMinus when not below 0), the highest line,
            // the sum of the lines' heights and the height of an empty line.
            public abstract double GetTextWidthForFont(Xamarin.Forms.Label label, List<string> lines,
                double maxWidthOrMinus, out double maxheight, out double sumHeights, out double emptyLineHeigth);

            public abstract double ScrollBarWidth();

            public abstract void OnApplyTheme();
        }

        // The device's battery for the top panel, as the platform sets it: Windows sets none, so none is shown.
        public static class BatteryLevel
        {
            public static bool g_bPresent;

            // The charge, 0…1.
            public static float g_Level = 1f;

            public static bool IsNeedBattery()
            {
                return g_bPresent;
            }

            public static float GetBatteryLevelF()
            {
                return g_Level;
            }

            // A platform with a battery starts and stops watching it here.
            public static void OnCreate()
            {
            }

            public static void OnDestroy()
            {
            }
        }
    }
}
