using System.Collections.Generic;
using UIC.AppWindows;

namespace UIC.UIElementModels.TopButtons
{
    // The window's own buttons (minimize, close) at the end of a toolbar, where the window has no header
    // of the system: made by Create for the toolbar that owns them.
    public class WindowButtonsHelper
    {
        public enum EOwner
        {
            gui,
            SchedulerListPanel,
            TopMenuHeaderAppButtons,
            TopMenuHeaderWndButtons,
        }

        public TopButtonWindowMinimization TopButtonWindowMinimization { get; private set; }
        public TopButtonWindowClose TopButtonWindowClose { get; private set; }
        // The system's picture-in-picture button: none on these platforms.
        public TopButtonBase TopButtonAndroidPIP { get; private set; }

        // The width of the divider before the window buttons (none here).
        public double CurrentHorizontalDivModelWidth { get; private set; }

        public void Create(List<TopButtonBase> buttons, IGroup parent, TopButtonsParams p, EOwner owner, bool bAllowUnfocusableButtons)
        {
            if (p.OwnerAppWindow.AppWindowHeaderApi != null && p.OwnerAppWindow.AppWindowHeaderApi.IsPossible() && owner != EOwner.TopMenuHeaderAppButtons)
                return;
            buttons.Add(TopButtonWindowMinimization = new TopButtonWindowMinimization(parent, p));
            buttons.Add(TopButtonWindowClose = new TopButtonWindowClose(parent, p));
            if (bAllowUnfocusableButtons)
            {
                TopButtonWindowMinimization.SetFocusable(false);
                TopButtonWindowClose.SetFocusable(false);
            }
        }
    }

    public class TopButtonWindowMinimization : TopButtonBase
    {
        public TopButtonWindowMinimization(IGroup parent, TopButtonsParams p) : base(parent, p)
        {
        }

        public override string GetImageName()
        {
            return "toolbar_minimize";
        }

        public override void OnClick()
        {
            if (OwnerAppWindow.PlatformDependedWindowApi != null)
                OwnerAppWindow.PlatformDependedWindowApi.IAppMainWindow_Minimize();
        }
    }

    public class TopButtonWindowClose : TopButtonBase
    {
        public TopButtonWindowClose(IGroup parent, TopButtonsParams p) : base(parent, p)
        {
        }

        public override string GetImageName()
        {
            return "toolbar_close";
        }

        public override void OnClick()
        {
            OwnerAppWindow.AsyncCloseWindow();
        }
    }
}
