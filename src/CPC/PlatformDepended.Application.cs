using System;

namespace CPC
{
    // The platform's services, set by the platform's code at start.
    public static partial class PlatformDepended
    {
        // The application's functions (on Windows WpfApplicationFunctions).
        public static IApplicationFunctions Application;

        public interface IApplicationFunctions
        {
            // The main window's handle the engine attaches to (IntPtr.Zero before the window exists).
            IntPtr GetMainWinHandleForEngineStart();

            // Ends the program.
            void FinalTerminateApp();

            // Saves a picture of the video (fname null: the platform's default file).
            void ScreenShot(string fname = null);
        }
    }
}
