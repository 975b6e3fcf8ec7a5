using UIC.AppWindows;

namespace UIC.VideoPanels
{
    // The video area's panel: switching to a mode creates its panel (the platform's CreateAndSetPanel) in
    // place of the old one; Unknown keeps the panel. VideoPanelMode is the last mode switched to.
    public class VideoPanelManager
    {
        public AppWindow OwnerAppWindow { get; private set; }

        protected BaseVideoPanel _VideoPanel;
        // The saved state the next panel is created with.
        protected MyBundle _InstanceState;

        public EVideoPanelMode VideoPanelMode { get; private set; }

        public VideoPanelManager(AppWindow wnd)
        {
            OwnerAppWindow = wnd;
        }

        public void IUIMainApi_SwitchMode(EVideoPanelMode mode, MenuPanelInitParams imps)
        {
            if (mode == EVideoPanelMode.Unknown)
            {
                return;
            }

            VideoPanelMode = mode;
            CreateAndSetPanel(mode, imps);

            if (OwnerAppWindow.PanelsLayout != null)
            {
                OwnerAppWindow.PanelsLayout.OnVideoPanelChanged();
            }
        }

        // The command to the panel; true if handled.
        public bool IUIMainApi_SendSimpleCommand(EUICSimpleCommands cmd)
        {
            return _VideoPanel != null && _VideoPanel.SendSimpleCommand(cmd);
        }

        // The keys to the panel; true if handled.
        public bool OnMenuButton(bool fromBindedKey)
        {
            return _VideoPanel != null && _VideoPanel.OnMenuButton(fromBindedKey);
        }

        public bool OnBackPressed(EBackType bt, bool isHardwareKey)
        {
            return _VideoPanel != null && _VideoPanel.OnBackPressed(bt, isHardwareKey);
        }

        public bool OnKeyPress(UIC.Helpers.UICKeyEventArgs args)
        {
            return _VideoPanel != null && _VideoPanel.KeyPress != null && _VideoPanel.KeyPress(_VideoPanel, args);
        }

        // The radio panels have no video to seek on: the timeshift goes by its navigation buttons.
        public bool IsTimeshiftNavigationMode()
        {
            return VideoPanelMode == EVideoPanelMode.RadioContentPanel || VideoPanelMode == EVideoPanelMode.RadioTopContentPanel;
        }

        // Destroys the panel shown and creates the one of the mode (none for NoContent).
        protected virtual void CreateAndSetPanel(EVideoPanelMode mode, MenuPanelInitParams imps)
        {
            if (_VideoPanel != null)
            {
                _VideoPanel.OnBeforeDestroyView();
                _VideoPanel.OnAfterDestroyView();
                _VideoPanel = null;
            }
            _InstanceState = null;
        }
    }
}
