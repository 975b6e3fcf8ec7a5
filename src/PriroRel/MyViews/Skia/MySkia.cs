/*
 * Converts a Forms colour, whose channels run 0…1, to Skia's 0…255 bytes; the cast truncates, so
 * 0.5 gives 127.
 */
using SkiaSharp;
using Xamarin.Forms;

namespace PriroRel.MyViews.Skia
{
    internal static class MySkia
    {
        public static SKColor ToSkColor(this Color c)
        {
            return new SKColor((byte)(c.R * 255), (byte)(c.G * 255), (byte)(c.B * 255), (byte)(c.A * 255));
        }
    }
}
