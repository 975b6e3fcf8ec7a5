using System;
using System.IO;
using NoPCL;

namespace Tools
{
    // A text log file: WriteLine appends a line while the log is on.
    public class Log
    {
        private readonly string _FileName;
        private readonly bool _Enabled;
        private readonly object _Lock = new object();

        // The detailed logs of the program are on.
        public static bool bEnabledLogs = false;

        public bool IsLogEnabled => _Enabled;

        public Log(PclFolder folder, string fileName, bool enabled)
        {
            _FileName = Path.Combine(folder.GetPath(), fileName);
            _Enabled = enabled;
        }

        public void WriteLine(string text)
        {
            if (!_Enabled)
                return;
            lock (_Lock)
            {
                File.AppendAllText(_FileName, text + Environment.NewLine);
            }
        }

        // Appends the text with no line end (the line goes on).
        public void WriteLineNoEOF(string text)
        {
            if (!_Enabled)
                return;
            lock (_Lock)
            {
                File.AppendAllText(_FileName, text);
            }
        }
    }
}
