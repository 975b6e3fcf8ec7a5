using System;
using System.IO;

namespace CommonWin32
{
    // The installation's settings: installation.ini in the program folder, lines "name=value"
    // (DataFolderMode=Portable keeps the data beside the program; CustomID names a customer's package).
    public static class InstallationIni
    {
        public const string FileName = "installation.ini";

        public enum EDataFolderMode
        {
            Normal,
            Portable
        }

        public static EDataFolderMode GetDataPathMode(string rootPath)
        {
            string v = ReadValue(rootPath, "DataFolderMode");
            return string.Equals(v, "Portable", StringComparison.OrdinalIgnoreCase) ? EDataFolderMode.Portable : EDataFolderMode.Normal;
        }

        // The customer's package id, or null.
        public static string ReadCustomID(string rootPath)
        {
            return ReadValue(rootPath, "CustomID");
        }

        private static string ReadValue(string rootPath, string name)
        {
            string fname = Path.Combine(rootPath, FileName);
            if (!File.Exists(fname))
                return null;
            foreach (var line in File.ReadAllLines(fname))
            {
                int i = line.IndexOf('=');
                if (i > 0 && string.Equals(line.Substring(0, i).Trim(), name, StringComparison.OrdinalIgnoreCase))
                    return line.Substring(i + 1).Trim();
            }
            return null;
        }
    }
}
