using System.Globalization;

namespace Tools
{
    // String helpers.
    public static class MyStrings
    {
        // A number written with '.' or ',' as decimal point; 0 when it is not a number.
        public static double SafeToDouble1(string s)
        {
            double v;
            if (s != null && double.TryParse(s.Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out v))
                return v;
            return 0;
        }
    }
}
