using System.Diagnostics;
using System.IO;

namespace CommonWin32
{
    // Switching to the vendor's ProgDVB, installed in the program's folder.
    public static class SwitchApp
    {
        public const string ProgDVBExe = "ProgDVBNet.exe";

        // Starts ProgDVB; true when it started (this program then exits).
        public static bool SwitchApplicationToProgDVB()
        {
            string exe = Path.Combine(CommonFunctions.GetMyRootPath(), ProgDVBExe);
            if (!File.Exists(exe))
                return false;
            return Process.Start(exe) != null;
        }
    }
}
