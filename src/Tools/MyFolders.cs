using System;
using System.IO;
using NoPCL;

namespace Tools
{
    // The program's own folders.
    public static class MyFolders
    {
        private const string SubFolderName = "ProgTV";

        // The logs folder, under the app's data folder; made when missing.
        public static PclFolder GetLogsPath()
        {
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), SubFolderName, "Logs");
            Directory.CreateDirectory(path);
            return new PclFolder(path);
        }

        // The folder the program runs from.
        public static PclFolder GetApplicationPath()
        {
            return new PclFolder(AppDomain.CurrentDomain.BaseDirectory);
        }
    }
}
