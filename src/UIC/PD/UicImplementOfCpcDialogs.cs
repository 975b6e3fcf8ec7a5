namespace UIC.PD
{
    // The UI's side of the core's dialogs; the platform's class shows them.
    public abstract class UicImplementOfCpcDialogs : CPC.PlatformDepended.IDialogs
    {
    }
}
