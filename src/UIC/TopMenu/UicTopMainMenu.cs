using UIC.AppWindows;

namespace UIC.TopMenu
{
    // The application header (the main menu in the window's header): whether the operating system suits it
    // and whether a window shows it.
    public static class UicTopMainMenu
    {
        // The OS draws a header the app's menu can go into; the platform sets it.
        public static bool IsGoodOS4AppHeader = false;

        // The main window shows the app header where the OS suits it.
        public static bool IsAppHeaderPossible(AppWindow wnd)
        {
            return IsGoodOS4AppHeader && wnd != null && wnd.ID == MultiAppWindow.EID.ID_MAIN;
        }
    }
}
