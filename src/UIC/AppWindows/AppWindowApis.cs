using System;
using UIC.Actions;

namespace UIC.AppWindows
{
    // The platform's window, as the program asks it (WpfAppMainWindow on Windows).
    public abstract class IAppMainWindow
    {
        public abstract void IAppMainWindow_SetTopmost(bool topmost);
        // The window minimized (the header's minimize button).
        public abstract void IAppMainWindow_Minimize();
        // A touch on a view that drags the window (the equalizer's free area).
        public abstract void IAppMainWindow_DragMove_Action(EMyTouchAction act, object view);
        // The video grid that becomes the TV's parent (the platform puts its native video under it).
        public abstract void IAppMainWindow_TvParentXamarinFormsView(Xamarin.Forms.View parent);
        // The window's title for the channel or file playing.
        public abstract void IAppMainWindow_SetAppCaption(BaseTypes.Channel channel, string fname);
    }

    // The platform's mouse (WpfMouse on Windows); the window's MouseManager.
    public abstract class IAppMouseApi
    {
        // The mouse position relative to the view: {x, y}.
        public abstract double[] GetMousePosition(Xamarin.Forms.View view);
        public abstract void Show();
        public abstract void Hide();
        // The resize cursor over the menu's edge (vertical in portrait), or the normal one.
        public abstract void SetResizeCursor(bool resize, bool portrait);
    }

    // The operating system's own window header (title bar) if the app draws into it; none by default.
    public class AppWindowHeaderApi
    {
        public virtual bool IsPossible() { return false; }
        public virtual bool IsVisible() { return false; }
        public virtual double GetHeight() { return 0; }
        public virtual void OnAppWindowSize(double width, double height) { }
    }

    // The back button of the window's header, which DOWN focuses.
    public interface IBackButton
    {
        void FocusToBackButton();
    }

    // Hides the menus after a while without input: the time of the last key or touch.
    public class AutoHideMenuPanel
    {
        public DateTime LastEventTime { get; private set; } = DateTime.UtcNow;

        public void OnKeyEvent()
        {
            LastEventTime = DateTime.UtcNow;
        }
    }

    // The channel list's right description panel (the "best EPG" panel): shown or hidden.
    public abstract class ChRightDescriptionPanelBase
    {
        public AppWindow OwnerAppWindow { get; private set; }

        protected ChRightDescriptionPanelBase(AppWindow wnd)
        {
            OwnerAppWindow = wnd;
        }
    }

    // The right description panel's visibility, which the toolbar follows.
    public class ChRightDescriptionPanelManager
    {
        // true: hidden by BACK.
        public event Action<bool> OnVisibleChanged;
    }

    // The channel search box of the window: none shown here.
    public class ChannelSearchManager
    {
        public bool IsSeachModeVisible()
        {
            return false;
        }
    }

    // The channel list's state in this window: its current node.
    public class UIChListState
    {
        public ChList.Node CurrentNode { get; set; }
    }

    // What a tap on the video does.
    public class VideoTapMode
    {
        public bool bOpenChannelListBySecondTap = false;
    }

    // The caption model over the left page (LeftPanelMenuCaptionForms), the window's LeftMenuPanelCaptionModel.
    public abstract class LeftPanelMenuCaptionBase
    {
        public abstract void OnResume();
        public abstract void OnDestroy();
        public abstract void OnResizeBegin(bool fromTouch);
        public abstract void OnResizeEnd();
        public abstract void UpdateState2(ELeftPanelMode mode, EVideoPanelMode videoMode);
    }

    // Creates the platform's window for a page.
    public interface IAppWindowFormsFactory
    {
        PriroRel.FtvAppWindows.AppWindowForms CreateAppWindow(MultiAppWindow.EID id, PriroRel.FtvAppWindows.AppWindowContentPage cp);
    }

    // A panel that makes its Forms view.
    public interface ICreateView
    {
        Xamarin.Forms.View CreateView(MyBundle state);
    }
}
