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
    }
}
