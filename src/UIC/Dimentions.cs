using System.Collections.Generic;
using System.Globalization;

namespace UIC
{
    // The sizes of the UI, in device-independent units. The borders may be set by a skin.
    public static class Dimentions
    {
        public static float LeftRightBorder = 8;
        public static double EpgDurationLineHeight = 4;
        public static double ChannelsItemsBorderDip = 4;
        public static double Font_ExtraLarge = 24;
        public static double Font_Medium = 16;
        public static double Font_Small = 13;

        // The skin's values back to their defaults.
        public static void ResetValues()
        {
            LeftRightBorder = 8;
            ChannelsItemsBorderDip = 4;
        }

        // A skin line: true when the name is a dimension.
        public static bool ApplyValue(string name, string value)
        {
            switch (name)
            {
                case "LeftRightBorder": LeftRightBorder = (float)Tools.MyStrings.SafeToDouble1(value); return true;
                case "ChannelsItemsBorderDip": ChannelsItemsBorderDip = Tools.MyStrings.SafeToDouble1(value); return true;
            }
            return false;
        }

        public static void SaveToText(List<string> text)
        {
            text.Add("#dimentions");
            text.Add("LeftRightBorder=" + LeftRightBorder.ToString(CultureInfo.InvariantCulture));
            text.Add("ChannelsItemsBorderDip=" + ChannelsItemsBorderDip.ToString(CultureInfo.InvariantCulture));
        }
    }
}
