using Tools;

namespace CPC
{
    // The UI's log: ui.log in the logs folder while it is enabled.
    public static class UILog
    {
        private static Log _Log;

        public static bool IsLogEnabled = false;

        public static void Log(string text)
        {
            if (!IsLogEnabled)
                return;
            if (_Log == null)
                _Log = new Log(MyFolders.GetLogsPath(), "ui.log", true);
            _Log.WriteLine(text);
        }
    }
}
