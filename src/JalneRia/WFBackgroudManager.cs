/*
 * Holds the app's background styling as static state: gradient centre and radii, OSD transparency
 * and three skin colours. The skin loader passes key/value pairs to ApplyValue, ResetSkin restores
 * the defaults, and SaveToText writes the current values back in the same key=value form.
 * CreateGradientBackgroundColor returns three colours taken from the skin in skin mode and
 * otherwise from a fixed table for each colour scheme, all with the requested alpha. The
 * transparency getters take, in order, an explicit option, then the skin value, then a scheme
 * default.
 */
using System.Collections.Generic;

namespace JalneRia
{
   public class  WFBackgroudManager
    {
        public enum EType
        {
            OSD=0,
            Global=1,
            Dialog = 2,
            LeftPanel=3,
            FullscreenLeftPanel =4
        };

        protected enum EUseBackground
        {
            Unknow = 0,
            Root = 1,
            Left = 2,
            LeftAndRight = 3
        };

        protected WFBackgroudManager.EUseBackground _UseBackground;
        /// <summary>
        /// Gradient geometry defaults; ResetSkin restores these same literals, so both places must
        /// change together.
        /// </summary>
        public static float g_RadiusX = 1.25048f;
        public static float g_RadiusY = 2.22308f;
        public static float g_CenterX = 0.8f;
        public static float g_CenterY = 1.03887f;
        /// <summary>
        /// Skin gradient colours; they stay at the default Color until a skin file sets them
        /// through ApplyValue.
        /// </summary>
        static Xamarin.Forms.Color g_SkinColor0;
        static Xamarin.Forms.Color g_SkinColor1;
        static Xamarin.Forms.Color g_SkinColor2;

        /// <summary>
        /// Skin-supplied OSD alpha, 0xC0 (192 of 255) unless a skin overrides it.
        /// </summary>
        static byte g_OsdTransparency = 0xC0;
        /// <summary>
        /// A non-negative OsdTransparency option wins, then the skin value in skin mode, then 0xE0
        /// for Dark and Light and 0xC0 for any other scheme; for example option -1, no skin and
        /// Steel gives 0xC0.
        /// </summary>
        public static byte GetOsdTransparency()
        {
            if (UIC.Options.OsdTransparency >= 0)
                return (byte)UIC.Options.OsdTransparency;

            if (CPC.Managers.SkinManager.g_bSkinMode)
                return g_OsdTransparency;

            if (UIC.Options.ColorScheme == UIC.Options.EColorScheme.Dark || UIC.Options.ColorScheme == UIC.Options.EColorScheme.Light)
                return 0xe0;

            return 0xc0;
        }

        /// <summary>
        /// Follows the same decision chain as GetOsdTransparency and returns the same value for the
        /// same settings.
        /// </summary>
        public static byte GetLeftPanelTransparency()
        {
            if (UIC.Options.OsdTransparency >= 0)
                return (byte)UIC.Options.OsdTransparency;

            if (CPC.Managers.SkinManager.g_bSkinMode)
                return g_OsdTransparency;

            if (UIC.Options.ColorScheme == UIC.Options.EColorScheme.Dark || UIC.Options.ColorScheme == UIC.Options.EColorScheme.Light)
                return 0xe0;

            return 0xc0;
        }

     
        public static Xamarin.Forms.Color GetPopupMenuBackgroundColor()
        {
            // Middle colour of the gradient at full opacity.
            return CreateGradientBackgroundColor(255)[1];
        }

        public static Xamarin.Forms.Color[] CreateGradientBackgroundColor(byte tr)
        {
            Xamarin.Forms.Color a, b, c;

            if (CPC.Managers.SkinManager.g_bSkinMode)
            {
                try
                {
                    // Scales the alpha to the range 0 to 1; tr 0x80 gives about 0.502, which
                    // roughly halves each skin colour's own alpha.
                    double trk = (double)tr / 255.0;

                    return new Xamarin.Forms.Color[] { g_SkinColor0.MultiplyAlpha(trk), g_SkinColor1.MultiplyAlpha(trk), g_SkinColor2.MultiplyAlpha(trk) };
                }
                catch
                {
                    // After the error is logged, execution falls through to the scheme table
                    // below.
                    CPC.UILog.Log("CreateGradientBackgroundColor Error!");
                };
            }


            // Each case lists its colours from lightest to darkest, and any unlisted scheme uses
            // the default table.
            switch (UIC.Options.ColorScheme)
            {
                case UIC.Options.EColorScheme.Steel:
                    {
                        a = ColorConv.FromRgba(0x30, 0x30, 0x30, tr); 
                        b = ColorConv.FromRgba(0x1e, 0x1e, 0x1e, tr); 
                        c = ColorConv.FromRgba(0x06, 0x06, 0x06, tr); 
                    }
                    break;
                case UIC.Options.EColorScheme.Dark:
                    {

                        a = ColorConv.FromRgba(0x60, 0x60, 0x60, tr); 
                        b = ColorConv.FromRgba(0x3d, 0x3d, 0x3d, tr); 
                        c = ColorConv.FromRgba(0x0b, 0x0b, 0x0b, tr);  
                    }
                    break;
                case UIC.Options.EColorScheme.Red:
                    {
                        a = ColorConv.FromRgba(0xC8, 0x74, 0x73, tr);
                        b = ColorConv.FromRgba(0xA8, 0x32, 0x31, tr);
                        c = ColorConv.FromRgba(0x71, 0x23, 0x22, tr);
                    }
                    break;
                case UIC.Options.EColorScheme.Green:
                    {
                        a = ColorConv.FromRgba(0x00, 0x88, 0x40, tr);
                        b = ColorConv.FromRgba(0x01, 0x52, 0x25, tr);
                        c = ColorConv.FromRgba(0x02, 0x26, 0x0b, tr);
                    }
                    break;
                case UIC.Options.EColorScheme.Light:
                    {
                        a = ColorConv.FromRgba(0xff, 0xff, 0xff, tr);
                        b = ColorConv.FromRgba(0xf8, 0xf8, 0xf8, tr);
                        c = ColorConv.FromRgba(0xf0, 0xf0, 0xf0, tr);
                    }
                    break;
                default:
                    {
                        a = ColorConv.FromRgba(0x00, 0x40, 0x88, tr);
                        b = ColorConv.FromRgba(0x01, 0x25, 0x52, tr);
                        c = ColorConv.FromRgba(0x02, 0x0b, 0x26, tr);
                    }
                    break;
            }

            return new Xamarin.Forms.Color[] { a, b, c };
        }

        public static void SaveToText(List<string> text)
        {
            text.Add("#app background");
            text.Add("ImageFileName=");
            // Alpha 255 scales skin colours by 1.0, so their own stored alpha is written
            // unchanged.
            Xamarin.Forms.Color[] col = WFBackgroudManager.CreateGradientBackgroundColor(255);
            text.Add("BGGradientColor0=" + col[0].ToHex());
            text.Add("BGGradientColor1=" + col[1].ToHex());
            text.Add("BGGradientColor2=" + col[2].ToHex());
            text.Add("BGCenterX=" + g_CenterX.ToString() );
            text.Add("BGCenterY="+ g_CenterY.ToString());
            text.Add("BGRadiusX=" + g_RadiusX.ToString() );
            text.Add("BGRadiusY="+g_RadiusY.ToString());


            // Written as '#' plus two hex digits, the form ApplyValue reads back; 0xC0 is saved as
            // "#C0".
            text.Add("OsdTransparency=#" + g_OsdTransparency.ToString("X2"));
        }

        public static void ResetSkin()
        {
            g_RadiusX = 1.25048f;
            g_RadiusY = 2.22308f;
            g_CenterX = 0.8f;
            g_CenterY = 1.03887f;
            g_OsdTransparency = 0xC0;
            g_SkinColor0 = g_SkinColor1 = g_SkinColor2 = default(Xamarin.Forms.Color);
        }

        /// <summary>
        /// Returns true for every key this class owns, even when the value cannot be used, so the
        /// parser does not offer the key to other handlers; returns false for unknown keys.
        /// </summary>
        public static bool ApplyValue(string name, string value)
        {
            switch (name)
            {
                case "BGGradientColor0": g_SkinColor0 = ColorConv.FromHex(value); return true;
                case "BGGradientColor1": g_SkinColor1 = ColorConv.FromHex(value); return true;
                case "BGGradientColor2": g_SkinColor2 = ColorConv.FromHex(value); return true;
                case "BGCenterX": g_CenterX = (float)Tools.MyStrings.SafeToDouble1(value); return true;
                case "BGCenterY": g_CenterY = (float)Tools.MyStrings.SafeToDouble1(value); return true;
                case "BGRadiusX": g_RadiusX = (float)Tools.MyStrings.SafeToDouble1(value); return true;
                case "BGRadiusY": g_RadiusY = (float)Tools.MyStrings.SafeToDouble1(value); return true;
                case "OsdTransparency":
                    byte tr;
                    // Skips the leading '#', so "#E0" sets 224; a value that cannot be parsed
                    // leaves the current transparency as it is.
                    if (value.Length > 1 && byte.TryParse(value.Substring(1), System.Globalization.NumberStyles.HexNumber, null, out tr))
                        g_OsdTransparency = tr;
                    return true;
            }

            return false;
        }

        public virtual void ApplyTheme(bool ApplyTheme)
        {

        }
    }
}
