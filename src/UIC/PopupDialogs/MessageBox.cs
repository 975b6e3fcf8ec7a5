using UIC.AppWindows;

namespace UIC.PopupDialogs
{
    // The program's message boxes.
    public static class MessageBox
    {
        // The app is asked to close: "Close?"; OK closes the main window.
        public static void CloseApplicationDialog()
        {
            UIC.PlatformDepended.API.PlatformDialogs.MessageBox_WithCustom("Exit", "Close?", delegate
            {
                if (AppWindowsManager.MainWindow != null)
                {
                    AppWindowsManager.MainWindow.AsyncCloseWindow();
                }
            }, null, null);
        }
    }
}
