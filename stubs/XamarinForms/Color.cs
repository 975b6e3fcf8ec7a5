// Stand-in for Xamarin.Forms (not served here): Color, with the members the program calls.
// A colour keeps its red, green, blue and alpha components as 0..1 values.
using System;
using System.Globalization;

namespace Xamarin.Forms
{
    public struct Color
    {
        public static readonly Color Black = FromRgba(0, 0, 0, 255);
        public static readonly Color Blue = FromRgba(0, 0, 255, 255);
        public static readonly Color Gray = FromRgba(128, 128, 128, 255);
        public static readonly Color Green = FromRgba(0, 128, 0, 255);
        public static readonly Color Red = FromRgba(255, 0, 0, 255);
        public static readonly Color Transparent = FromRgba(0, 0, 0, 0);
        public static readonly Color White = FromRgba(255, 255, 255, 255);

        public double R { get; }
        public double G { get; }
        public double B { get; }
        public double A { get; }

        public Color(double r, double g, double b, double a)
        {
            R = Clamp(r);
            G = Clamp(g);
            B = Clamp(b);
            A = Clamp(a);
        }

        static double Clamp(double v)
        {
            return Math.Max(0.0, Math.Min(1.0, v));
        }

        public static Color FromRgba(int r, int g, int b, int a)
        {
            return new Color(r / 255.0, g / 255.0, b / 255.0, a / 255.0);
        }

        // 0xAARRGGBB
        public static Color FromUint(uint argb)
        {
            return FromRgba((int)((argb >> 16) & 0xff), (int)((argb >> 8) & 0xff), (int)(argb & 0xff), (int)(argb >> 24));
        }

        // "#RGB", "#ARGB", "#RRGGBB" or "#AARRGGBB" ('#' optional). A value that is none of these
        // gives the empty (transparent) colour rather than an error.
        public static Color FromHex(string hex)
        {
            string h = (hex ?? "").Trim();
            if (h.StartsWith("#"))
                h = h.Substring(1);
            uint v;
            // A string that can't be read gives default(Color) here, with every component 0;
            // Xamarin.Forms gives Color.Default instead, whose components are all -1.
            if (!uint.TryParse(h, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out v))
                return default(Color);
            switch (h.Length)
            {
                case 3: return FromRgba(Nibble(v, 2), Nibble(v, 1), Nibble(v, 0), 255);
                case 4: return FromRgba(Nibble(v, 2), Nibble(v, 1), Nibble(v, 0), Nibble(v, 3));
                case 6: return FromUint(0xff000000 | v);
                case 8: return FromUint(v);
                default: return default(Color);
            }
        }

        static int Nibble(uint v, int index)
        {
            int n = (int)((v >> (4 * index)) & 0xf);
            return n * 17;
        }

        public Color MultiplyAlpha(double alpha)
        {
            return new Color(R, G, B, A * alpha);
        }

        // "#AARRGGBB", read back by FromHex.
        public string ToHex()
        {
            return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", Byte(A), Byte(R), Byte(G), Byte(B));
        }

        static int Byte(double v)
        {
            return (int)Math.Round(v * 255);
        }
    }
}
