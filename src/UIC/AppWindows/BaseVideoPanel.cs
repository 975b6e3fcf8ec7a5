namespace UIC.AppWindows
{
    // A panel of the video area (TV, radio, teletext, scheduler …), platform-neutral. VideoPanelManager creates
    // it for a mode and destroys it when another replaces it; the window hands it keys and commands.
    public class BaseVideoPanel
    {
        public AppWindow OwnerAppWindow { get; private set; }

        // The keys the panel takes (after the OSD and the menu keys); true if handled.
        public System.Func<object, UIC.Helpers.UICKeyEventArgs, bool> KeyPress;

        public BaseVideoPanel(AppWindow wnd)
        {
            OwnerAppWindow = wnd;
        }

        // The panel's view got its first size.
        public virtual void AfterCreatePanel()
        {
        }

        public virtual void OnBeforeDestroyView()
        {
        }

        public virtual void OnAfterDestroyView()
        {
        }

        public virtual void OnSuspend()
        {
        }

        public virtual void OnResume()
        {
        }

        // The panel covers the video.
        public virtual bool IsNotTransparent()
        {
            return false;
        }

        // True if handled.
        public virtual bool OnMenuButton(bool fromBindedKey)
        {
            return false;
        }

        // True if handled.
        public virtual bool OnBackPressed(EBackType bt, bool isHardwareKey)
        {
            return false;
        }

        // True if handled.
        public virtual bool SendSimpleCommand(EUICSimpleCommands cmd)
        {
            return false;
        }
    }
}
