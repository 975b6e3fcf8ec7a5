using System.Diagnostics;
using System.Globalization;

namespace CommonWin32
{
    // The scheduler's tasks in Windows' task scheduler (schtasks), so that Windows starts the program for a task.
    public static class Win32TaskScheduler
    {
        private const string TaskFolder = "ProgTV\\";

        private static string TaskName(CPC.Scheduler.SchedulerItem item)
        {
            return TaskFolder + item.m_UtcStartTime.Ticks.ToString(CultureInfo.InvariantCulture);
        }

        // A task at the item's start that runs launchString with args (wake: the task may wake the computer; schtasks sets no wake flag).
        public static bool AddSchedulerJobInOs(CPC.Scheduler.SchedulerItem item, string launchString, string args, string workDir, bool wake)
        {
            var start = item.m_UtcStartTime.ToLocalTime();
            string run = "\"" + launchString + "\"" + (string.IsNullOrEmpty(args) ? "" : " " + args);
            string cmd = string.Format(CultureInfo.InvariantCulture, "/Create /F /TN \"{0}\" /TR \"{1}\" /SC ONCE /SD {2} /ST {3}",
                TaskName(item), run.Replace("\"", "\\\""), start.ToString("MM'/'dd'/'yyyy", CultureInfo.InvariantCulture), start.ToString("HH':'mm", CultureInfo.InvariantCulture));
            return RunSchtasks(cmd, workDir);
        }

        public static bool DeleteSchedulerJobInOS(CPC.Scheduler.SchedulerItem item)
        {
            return RunSchtasks("/Delete /F /TN \"" + TaskName(item) + "\"", null);
        }

        private static bool RunSchtasks(string arguments, string workDir)
        {
            var psi = new ProcessStartInfo("schtasks.exe", arguments) { UseShellExecute = false, CreateNoWindow = true };
            if (!string.IsNullOrEmpty(workDir))
                psi.WorkingDirectory = workDir;
            using (var p = Process.Start(psi))
            {
                p.WaitForExit();
                return p.ExitCode == 0;
            }
        }
    }
}
