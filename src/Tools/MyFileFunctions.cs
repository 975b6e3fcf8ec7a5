using System.IO;

namespace Tools
{
    // File helpers.
    public static class MyFileFunctions
    {
        // The name itself when no such file exists, else "name (2).ext", "name (3).ext"… the first that does not.
        public static string GenUniqFileName(string fname)
        {
            if (!File.Exists(fname))
                return fname;
            string dir = Path.GetDirectoryName(fname) ?? "";
            string name = Path.GetFileNameWithoutExtension(fname);
            string ext = Path.GetExtension(fname);
            for (int i = 2; ; i++)
            {
                string candidate = Path.Combine(dir, name + " (" + i + ")" + ext);
                if (!File.Exists(candidate))
                    return candidate;
            }
        }
    }
}
