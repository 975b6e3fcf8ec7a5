/*
 * Shares one LibVLC instance across callers by reference counting. GetLib creates the instance on
 * first use and increments a counter, and Free decrements it and disposes the instance once the
 * counter returns to zero. When the instance is created, SetupLogs opens a log file once and, if
 * the engine log level is at least Normal, forwards LibVLC messages to that file. Each GetLib call
 * is expected to be paired with one Free.
 */
using CPC.Engines.Settings;
using LibVLCSharp.Shared;
using Tools;

namespace CommonAllPlayers.LibVlcPlayer
{
    class LibVlcApiManager
    {
        static LibVLC _LibVLC;
        /// <summary>
        /// Number of GetLib calls not yet matched by Free; the instance is disposed only when this
        /// drops back to zero.
        /// </summary>
        static int _Countter;

        /// <summary>
        /// Log file shared by every LibVLC instance passed to SetupLogs; it is created once and
        /// kept after the instance is freed.
        /// </summary>
        static internal Log _Log;

        public static LibVLC GetLib()
        {
            // Counted before the null check, so every caller, including the one that creates the
            // instance, needs a matching Free.
            _Countter++;

            if (_LibVLC == null)
            {
                // True turns on LibVLC's own logging when engine logging is Normal or higher.
                bool log = CPC.Engines.Settings.CpcEnginesOptions.LogEnabled >= ELogLevel.Normal;

                _LibVLC = new LibVLC(log) ;

                SetupLogs(_LibVLC);
            }
            return _LibVLC;
        }



        public static void SetupLogs(LibVLC libVLC)
        {
            bool log = CPC.Engines.Settings.CpcEnginesOptions.LogEnabled >= ELogLevel.Normal;

            try
            {
                if (_Log == null)
                {
                    _Log = new Log(MyFolders.GetLogsPath(), "libvlc.log", log);
                }

               
                if (CpcEnginesOptions.LogEnabled >= ELogLevel.Normal)
                {
                    libVLC.Log += (object sender, LogEventArgs e) =>
                    {
                        // At Detail every message is written; below Detail only levels above Debug
                        // pass, so at Normal a warning is written and a debug line is not.
                        if (CpcEnginesOptions.LogEnabled >= ELogLevel.Detail || e.Level > LogLevel.Debug )
                        {
                            _Log.WriteLine(e.FormattedLog);
                        }
                    };
                }


            }
            catch { };
        }


        public static void Free()
        {
            _Countter--;

            // Only the last release disposes; nulling the field lets the next GetLib build a fresh
            // instance.
            if (_Countter == 0)
            {
                 _LibVLC.Dispose();
                _LibVLC = null;
            }
        }
    }
}
