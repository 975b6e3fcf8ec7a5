using System;
using System.IO;

namespace Tools
{
    // The log of the start, before the other logs exist: startup.log in the logs folder.
    public static class StartupLog
    {
        private static readonly object _Lock = new object();

        public static void stWriteLine(string text)
        {
            try
            {
                lock (_Lock)
                {
                    File.AppendAllText(Path.Combine(MyFolders.GetLogsPath().GetPath(), "startup.log"), DateTime.Now.ToString("HH:mm:ss.fff ") + text + Environment.NewLine);
                }
            }
            catch (IOException)
            {
            }
        }
    }
}
