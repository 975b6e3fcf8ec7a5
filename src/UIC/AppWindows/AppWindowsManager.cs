using System;

namespace UIC.AppWindows
{
    // The program's windows. There is one, the main window: it is also the current window, the one dialogs go
    // to and the one that plays. The platform (AppWindowsManagerForms) is the one instance, _m.
    public class AppWindowsManager
    {
        public static AppWindowsManager _m;

        public static AppWindow MainWindow { get; set; }

        public static AppWindow CurrentWindow { get { return MainWindow; } }
        public static AppWindow DefaultDialogWindow { get { return MainWindow; } }
        public static AppWindow PlaybackWindow { get { return MainWindow; } }

        // A new window: the platform sets its window and mouse APIs (the object: the platform's native parameter).
        public static event Action<AppWindow, object> InitWindowBase;
        // A new window: the platform sets up its top menu.
        public static event Action<AppWindow, object> InitWindowTopMenu;

        public static void RaiseInitWindowBase(AppWindow wnd, object nativeParam)
        {
            if (InitWindowBase != null) { InitWindowBase(wnd, nativeParam); }
        }

        public static void RaiseInitWindowTopMenu(AppWindow wnd, object nativeParam)
        {
            if (InitWindowTopMenu != null) { InitWindowTopMenu(wnd, nativeParam); }
        }

        // A second window: the platform makes none.
        public virtual AppWindow CreateChildAppWindow(MultiAppWindow.EID id)
        {
            return null;
        }

        // Skin and theme to the windows.
        public virtual void ApplySkinAndTheme()
        {
            if (MainWindow != null)
            {
                MainWindow.ApplySkinAndTheme();
            }
        }
    }
}
