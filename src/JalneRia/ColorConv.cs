/*
 * Thin static helpers that forward to Xamarin.Forms Color to build colors and to convert them to
 * and from hex.
 */
using CPC;
using System.Windows.Controls;
using CPC.Engines;
using Xamarin.Forms;

namespace JalneRia
{
    static class ColorConv
    {
        /// <summary>
        /// The double constructor takes channels on a 0 to 1 scale, so 0.5 gives half-transparent
        /// black.
        /// </summary>
        public static Color FromTransparency(double tr)
        {
            return new Color(0, 0, 0, tr);
        }

        public static string ToHex(this Color s)
        {
            // C# prefers the Color instance method over this extension method, so this call does
            // not recurse.
            return s.ToHex();
        }

        public static Color MultiplyAlpha(Color s, double alpha)
        {
            return s.MultiplyAlpha(alpha);
        }

        public static Color FromHex(this string h)
        {
            return Color.FromHex(h);
        }

        public static Color FromRgba(int r, int g, int b, int at)
        {
            return Color.FromRgba(r, g, b, at);
        }

        public static Color FromUint(uint argb)
        {
            return Color.FromUint(argb);
        }
    }
}
