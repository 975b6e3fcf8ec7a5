using System.Globalization;

namespace Tools
{
    // Strings of the configuration: compared and stored culture-independently.
    public static class CfgString
    {
        public static string ToLower(string s)
        {
            return s?.ToLower(CultureInfo.InvariantCulture);
        }
    }
}
