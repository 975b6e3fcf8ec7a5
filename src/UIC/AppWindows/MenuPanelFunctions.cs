namespace UIC.AppWindows
{
    // What a panel's menu key opens in the left menu.
    public static class MenuPanelFunctions
    {
        // The channel list (there is no EPG page of its own here) beside the video panel shown.
        public static void ShowEpgOrTvChannelList(AppWindow wnd)
        {
            wnd.IUIMainApi_SwitchMode(ELeftPanelMode.ChannelListMode, EVideoPanelMode.Unknown);
        }
    }
}
