using System;

namespace Tools
{
    // URL helpers: local files and network addresses.
    public static class MyUrl
    {
        // A file of this machine: a path or a file:// URL.
        public static bool IsLocalFile(string url)
        {
            if (string.IsNullOrEmpty(url))
                return false;
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                return true;
            return IsLocalStrict(url);
        }

        // A plain path of this machine (no scheme such as http:// or file://).
        public static bool IsLocalStrict(string url)
        {
            if (string.IsNullOrEmpty(url))
                return false;
            return url.IndexOf("://", StringComparison.Ordinal) < 0;
        }
    }
}
