using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace CommonWin32
{
    // The program's place on Windows: its folder, its exe, its one data folder.
    public static class CommonFunctions
    {
        private const string DataFolderName = "ProgTV";

        // The folder the program runs from (MyFolders' program folder).
        public static string GetMyRootPath()
        {
            return Tools.MyFolders.GetApplicationPath().GetPath();
        }

        // The program's exe, to launch it again (the OS scheduler's task).
        public static string GetMyExeName()
        {
            var entry = Assembly.GetEntryAssembly();
            if (entry != null)
                return entry.Location;
            return Process.GetCurrentProcess().MainModule.FileName;
        }

        // The program's data folder: <ApplicationData>/ProgTV, made when missing.
        public static string LookApplicationDataPath()
        {
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), DataFolderName);
            Directory.CreateDirectory(path);
            return path;
        }

        // The vendor's ProgDVB installed beside: its folder under Program Files, or null.
        public static string TryFindProgDVBPath()
        {
            foreach (var root in new[] { Environment.SpecialFolder.ProgramFiles, Environment.SpecialFolder.ProgramFilesX86 })
            {
                string programFiles = Environment.GetFolderPath(root);
                if (string.IsNullOrEmpty(programFiles))
                    continue;
                string path = Path.Combine(programFiles, "ProgDVB");
                if (Directory.Exists(path))
                    return path;
            }
            return null;
        }

        // Shows the folder in the Explorer.
        public static void OpenMDFolder(string path)
        {
            Process.Start("explorer.exe", "\"" + path + "\"");
        }
    }
}
