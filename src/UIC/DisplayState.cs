using System;

namespace UIC
{
    // The display: pixels per device-independent unit (1 until the platform sets it).
    public class DisplayState
    {
        public static double Density = 1;

        public static int DipToPixels(double dip)
        {
            return (int)Math.Round(dip * Density);
        }

        public static double PixelsToDip(double pixels)
        {
            return pixels / Density;
        }
    }
}
