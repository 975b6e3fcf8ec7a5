using System;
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

        // The lines of a text, split at \r\n, \n or \r.
        public static string[] SplitLines(string s)
        {
            return s.Split(new[] { "\r\n", "\n", "\r" }, StringSplitOptions.None);
        }

        // The length of the longest subtitle line, not counting its colour codes (0x10-0x17).
        public static int SubsMaxLinesLen(string[] lines)
        {
            int max = 0;
            foreach (var line in lines)
            {
                int len = 0;
                foreach (var c in line)
                    if (c < 0x10 || c > 0x17)
                        len++;
                if (len > max)
                    max = len;
            }
            return max;
        }

        // The number of spaces a text starts with (left) and, after them, ends with (right).
        public static void DetectLeftRightSpaces(string s, out int left, out int right)
        {
            left = 0;
            while (left < s.Length && s[left] == ' ')
                left++;
            right = 0;
            while (right < s.Length - left && s[s.Length - 1 - right] == ' ')
                right++;
        }
    }
}
