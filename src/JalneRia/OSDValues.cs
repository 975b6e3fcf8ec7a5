/*
 * Supplies channel-info logo margins and subtitle size limits as static values, most of them
 * computed from Dimentions and settings on each read.
 */
using CPC.Customization;
using SkiaSharp;
using UIC;
using UIC.Managers;
using Xamarin.Forms;

namespace JalneRia
{
  internal class OSDValues
  {
    internal class ChInfo
    {
      public static double LogoMarginLeft;

      /// <summary>
      /// Top and bottom use the same Dimentions value, read again on every access.
      /// </summary>
      public static double LogoMarginTop => Dimentions.ChannelsItemsBorderDip;

      public static double LogoMarginBottom => Dimentions.ChannelsItemsBorderDip;

      public static double LogoMarginRight => Dimentions.LeftRightBorder;
    }

    internal class Subtitles
    {
      public const int SUBS_DEFAULT_CHARS_PER_LINE = 40;
      public const int SUBS_MIN_CHARS_FOR_FONT_CALC = 40;
      /// <summary>
      /// Example: Font_ExtraLarge 20 with SubtitlesScale 1.0 gives 20 × 2.5 × 1.0 = 50.
      /// </summary>
      public static double MaxSubtitlesSize => Dimentions.Font_ExtraLarge * 2.5 * CPC.Engines.Settings.AVSettings.SubtitlesScale;
    }
  }
}
