namespace UIC.AppWindows
{
    // How the window shares its area between the left menu and the video's OSD panel: the layout mode (_PlmMode),
    // picked when the window gets a size or turns or the video panel changes: landscape side by side (HStack);
    // portrait the OSD over the menu (OSD_List), or over it at its own height under the radio's top panel (VStack).
    // The platform's PanelsLayoutManagerForms lays the panels out for the mode.
    public class PanelsLayoutManager
    {
        public enum EPLMMode
        {
            Hide,
            HStack,
            VStack,
            OSD_List,
            List_OSD,
            OSD,
            HaveTopMenuAndBottomDescriptionOsd,
            HaveTopCaptionMenuAndBottomDescriptionOsd,
            HaveLeftTopCaptionPanelAndBottomDescriptionOsd,
        }

        public AppWindow OwnerAppWindow { get; private set; }

        public EPLMMode _PlmMode = EPLMMode.Hide;
        // The key of the menu's width share (DisplayState.GetMenuWidth/SetMenuWidth).
        public string _MenuWithMode = "LeftMenu";
        public bool _bIsResizeMode = false;

        // While set, layout changes are not calculated (a page's view is being replaced).
        public bool bSkipLayoutChanges { get; private set; }

        bool _bPortrait;

        public PanelsLayoutManager(AppWindow wnd)
        {
            OwnerAppWindow = wnd;
        }

        public void StopLayoutCalculation()
        {
            bSkipLayoutChanges = true;
        }

        public void ResumeLayoutCalculation()
        {
            bSkipLayoutChanges = false;
            UpdatePanelSizes(true, false);
        }

        // The window's new size (AppWindow.OnResize).
        public void OnWindowSize(double width, double height)
        {
            _bPortrait = width < height;
            UpdatePlmMode();
        }

        // The video panel changed (VideoPanelManager).
        public void OnVideoPanelChanged()
        {
            UpdatePlmMode();
        }

        void UpdatePlmMode()
        {
            EPLMMode mode;
            if (!_bPortrait)
            {
                mode = EPLMMode.HStack;
            }
            else if (OwnerAppWindow.IUIMainApi_VideoPanel_GetMode() == EVideoPanelMode.RadioTopContentPanel)
            {
                mode = EPLMMode.VStack;
            }
            else
            {
                mode = EPLMMode.OSD_List;
            }
            SetPlmMode2(mode);
            UpdatePanelSizes(true, false);
        }

        protected virtual void SetPlmMode2(EPLMMode mode)
        {
            _PlmMode = mode;
        }

        protected virtual void UpdatePanelSizes(bool force, bool inResizeTime)
        {
        }

        // The menu can be resized: a page is shown, beside or under the OSD.
        public bool IsResizePossible()
        {
            return (_PlmMode == EPLMMode.HStack || _PlmMode == EPLMMode.OSD_List) &&
                !LeftPanelMode.IsNone(OwnerAppWindow.IUIMainApi_GetMenuMode());
        }

        // The user drags the menu's edge.
        public void PanelUserResizing()
        {
            UpdatePanelSizes(false, true);
        }

        public virtual void OnBeginResize(bool fromTouch)
        {
            _bIsResizeMode = true;
        }

        public virtual void OnEndResize()
        {
            _bIsResizeMode = false;
        }

        public virtual bool IsMouseInMenuPanel()
        {
            return false;
        }

        // The screen's size changed: the mode for it.
        public virtual void OnMainScreenResize()
        {
            _bPortrait = OwnerAppWindow.DisplayState.IsPortrait;
            UpdatePlmMode();
        }

        // The window's size, before the panels hear of it.
        public virtual void BeforeResizingEvents(double width, double height)
        {
            OwnerAppWindow.DisplayState.UpdateScreenSize(width, height);
            UpdatePanelSizes(true, false);
        }

        // The window turned.
        public virtual void AfterRotate(double width, double height)
        {
            _bPortrait = width < height;
            UpdatePlmMode();
        }
    }
}
