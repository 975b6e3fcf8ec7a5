namespace UIC.Actions
{
    // The actions that keys, buttons and menu items run through ActionsManager.Execute.
    // osd_*1 step the volume, osd_*3 the zoom.
    public enum EAction
    {
        None,
        osd_down1,
        osd_up1,
        osd_down3,
        osd_up3,
        osd_toggle_mute,
        VolumeMute,
        RadioUp,
        RadioDown,
        Exit,
    }
}
