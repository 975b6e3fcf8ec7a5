using UIC.AppWindows;

namespace UIC.Actions.Items
{
    // The guide: the EPG list of the current channel in the video area.
    public static class SwitchToGuide
    {
        // Shows the guide; toggle: when it is shown already, back to the TV panel.
        public static void ShowGuide(bool toggle)
        {
            AppWindow w = AppWindowsManager.CurrentWindow;
            if (w == null)
                return;
            if (toggle && w.IUIMainApi_VideoPanel_GetMode() == EVideoPanelMode.EpgListPanel)
                w.IUIMainApi_SwitchMode(ELeftPanelMode.Unknown, EVideoPanelMode.TvContentPanel);
            else
                w.IUIMainApi_SwitchMode(ELeftPanelMode.Unknown, EVideoPanelMode.EpgListPanel);
        }
    }
}
