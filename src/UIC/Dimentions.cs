using System;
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

        // How the display is used: all of the OS's resolution, or with borders (a TV's overscan).
        public enum EHighResMode
        {
            FullOS,
            FullWithBorders
        }

        public static EHighResMode HighResMode = EHighResMode.FullWithBorders;

        // Raised after the sizes were computed again (UpdateFontSize).
        public static event Action OnUpdateFontSize;

        // Spaces between buttons and elements, and the padding of a button's text.
        public static double ButtonsDiv = 8;
        public static double ButtonLRPadding = 8;
        public static double LabelLeft = 4;
        public static double VerticalDivForElements = 4;
        public static double VerticalDivForButtons = 8;
        public static double VerticalGroupsDiv = 8;
        public static double SmallLogoAndCaptionDivSpace = 8;
        // A description pulled up under its caption.
        public static double CaptionAndDescriptionMinusDiv = -2;

        // The toolbar: its buttons, their spaces, the volume slider.
        public static double ToolBarButtonSize = 40;
        public static double ToolBarButtonDiv = 8;
        public static double ToolBarButtonDiv_Small = 2;
        public static double OsdIndicatorButtonSize = 32;
        public static double ToolBarVolumeHeight = 24;
        public static int ToolBarVolumeMaxWidth = 200;
        public static double ToolBarVolumeMinWidth = 100;
        public static double ToolBarVolumeMinMinWidth = 60;
        public static double TrafficChartWidth = 80;

        // Text boxes.
        public static double TextBoxShortWidth = 60;
        public static double TextBoxWidth = 200;
        public static double TextBoxLongWidth = 300;
        public static double TextBoxExtraLongWidth = 500;
        public static double TextBoxUpTo100NumberWidth = 40;
        public static double TextBoxHalf2NumberWidth = 48;

        // The channel list: logos, fonts, lines.
        public static double ChList_LogoWidthDip = 40;
        public static double ChList_LogoHeightDip = 30;
        public static double ChList_LargeLogoWidthDip = 80;
        public static double ChList_LargeLogoHeightDip = 60;
        public static double GridLogoWidth = 80;
        public static double GridLogoHeight = 60;
        public static double ChannelAttrLogoSizeDip = 16;
        public static double ChList_CaptionFont = 16;
        public static double ChList_DescriptionFont = 13;
        public static int ChList_MaxCaptionLines = 1;
        public static int ChList_MaxDescriptionLines = 1;
        public static int ChList_LargeMaxCaptionLines = 2;
        public static int ChList_LargeMaxDescriptionLines = 2;
        // The EPG progress under a channel, in pixels.
        public static double GuideProgressHeightPix = 8;

        // The channel info's logo.
        public static double ChannelInfoLogoWidth = 64;
        public static double ChannelInfoLogoHeight = 48;

        // The timeshift bar's cursor.
        public static double TsCursorNormalHeight = 12;
        public static double TsCursorTouchedHeight = 24;

        // The VOD films.
        public static double VodFilmLogoHeight = 60;
        public static double VodFilmLogoPortretWidth = 240;
        public static double VodFilmFondSize = 13;

        // The sizes from the platform's display: the fonts from the platform's base font size (fs) times the user's font size (fontScale, 1 = 100 %).
        public static void Init(double fontScale, double density, double origenalScaledDensity, bool isTvOrDesktop, double fs, int screenWidthPixels, int screenHeightPixels, EHighResMode highResMode, bool touchPresent)
        {
            HighResMode = highResMode;
            if (fs <= 0)
                fs = 13;
            Font_Small = Math.Round(fs * fontScale, 1);
            Font_Medium = Math.Round(Font_Small * 16 / 13, 1);
            Font_ExtraLarge = Math.Round(Font_Small * 24 / 13, 1);
            ChList_CaptionFont = Font_Medium;
            ChList_DescriptionFont = Font_Small;
            VodFilmFondSize = Font_Small;
        }

        public static void RaiseUpdateFontSize()
        {
            OnUpdateFontSize?.Invoke();
        }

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
