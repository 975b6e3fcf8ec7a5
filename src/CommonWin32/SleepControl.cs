using System.Diagnostics;
using System.Runtime.InteropServices;

namespace CommonWin32
{
    // Sleep, hibernate and power-off of Windows.
    public static class SleepControl
    {
        [DllImport("powrprof.dll", SetLastError = true)]
        private static extern bool SetSuspendState(bool hibernate, bool forceCritical, bool disableWakeEvent);

        // Sleep (hibernate: false) or hibernate; the scheduler's wake-up timers stay on.
        public static void Sleep(bool hibernate)
        {
            SetSuspendState(hibernate, false, false);
        }

        // Shuts Windows down; with a dialog Windows warns first and waits its default time.
        public static void PowerOff(bool isNeedDialog)
        {
            Process.Start("shutdown", isNeedDialog ? "/s" : "/s /t 0");
        }
    }
}
