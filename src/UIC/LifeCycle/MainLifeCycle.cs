using UIC.AppWindows;

namespace UIC.LifeCycle
{
    // The application's life cycle, the base of the platform's (TalsaliaMainLifeCycle, MainLifeCycleWPF); _m is
    // the one the platform's start made.
    public class MainLifeCycle
    {
        public static MainLifeCycle _m;

        // The app is created (first time: the main window is about to be made): the display's format, then the
        // skin and theme.
        public virtual void OnCreate(bool firstTime)
        {
            PriroRel.Code.FTVDisplayState.Init2();
            if (AppWindowsManager._m != null)
            {
                AppWindowsManager._m.ApplySkinAndTheme();
            }
        }
    }
}
