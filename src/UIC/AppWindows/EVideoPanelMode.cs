namespace UIC.AppWindows
{
    // What the video area shows (the content modes: a panel each, NoContent none) and how the video and its
    // OSD are laid out (the layout modes the OSD, the background and the menus switch on).
    // Unknown, when switching, keeps what is shown.
    public enum EVideoPanelMode
    {
        Unknown,

        // content modes
        NoContent,
        TvContentPanel,
        RadioContentPanel,
        RadioTopContentPanel,
        TeleText,
        EpgListPanel,
        SchedulerTaskListPanel,
        ChannelsRelationsPanel,
        MenuForPhones,
        ExtWidthAdditionPanel,
        SmallestInfoForAndroidPiP,
        MenuOnPlayingSurface,

        // layout modes
        Video,
        Full,
        FULL_SCREEN,
        FullWithMenu,
        Middle,
        Preview,
        Overlapping,
        BottomControls,
        AboveToolbarWithBorder,
        TouchTransparencyWithBar,
        TouchTransparencyWithoutBar,
        visible_fullscreen,
        visible_partialscreen,
        EpgGrid,
        AI_Mode,
        ClosedVideo,
        ClosedVideo_AimpEpgInOSD,
        ClosedVideo_AimpEpgInOSD_NoBorders,
        ClosedRadio,
        ClosedRadio_AimpTvGuideInOSD,
        ClosedTvGuideInOsd,
    }
}
