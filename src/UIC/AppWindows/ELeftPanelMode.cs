namespace UIC.AppWindows
{
    // The page the left menu shows; None: no page. Unknown, when switching, keeps the page shown.
    public enum ELeftPanelMode
    {
        None,
        Unknown,
        MainMenu,
        ChannelListMode,
        TVPanel,
        Vod,
        C_PLM_OnlyLeftPanel,
        side,
        full,
    }

    // Helpers on ELeftPanelMode.
    public static class LeftPanelMode
    {
        // No page shown.
        public static bool IsNone(ELeftPanelMode mode)
        {
            return mode == ELeftPanelMode.None;
        }
    }

    // The sub-mode of a page, given with MenuPanelInitParams: which menu a page opens with, which context menu.
    public enum EMenuMode
    {
        NONE,
        MainMenu,
        ChannelMenu,
        EpgEvent,
        ContextMenuImportantForEpgFullColorful,
        ContextMenuSelectInTvSchedule,
        TopButtonsWithInfoAndAdditionalButton,
    }

    // The buttons row of a left page.
    public enum EMenuPanelDialogButton
    {
        OK,
        CANCEL,
        BACK,
        CUSTOM,
        CUSTOM_2,
    }

    // Commands the window hands to its pages and video panel (IUIMainApi_SendSimpleCommand).
    public enum EUICSimpleCommands
    {
        CHANNEL_FIRST,
        CHANNEL_LAST,
        FocusToMenu,
        GoOnePanelForvard,
        Close_OptionsPanel_CancelButton,
        ClearAllEnabled,
        ClearAllDisabled,
        ScheduleListEmpty,
        ScheduleListNotEmpty,
        ShowEqualizer,
        ToggleSpectr,
        ShowHideTimeshift,
        ShowRcNumberToolTip,
        HideRcNumberToolTip,
    }
}
