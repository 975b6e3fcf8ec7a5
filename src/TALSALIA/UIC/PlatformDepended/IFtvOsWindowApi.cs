namespace TALSALIA.UIC.PlatformDepended
{
    // The OS side of an app window: it is active, it closes, closing it ends the program.
    public class IFtvOsWindowApi
    {
        public bool IsActive { get; private set; }

        public virtual void OnActive()
        {
            IsActive = true;
        }

        public virtual void OnClose()
        {
            IsActive = false;
        }

        // Closes the window after the current UI work: the program ends.
        public virtual void AsyncCloseWindow()
        {
            CPC.PlatformDepended.Sync.UIRunAsync(() => CPC.PlatformDepended.Application.FinalTerminateApp());
        }

        // A second window's OS frame takes the skin; the windows here draw their own frame, so there is nothing to update.
        public virtual void UpdateSkinForSecondWindow()
        {
        }
    }
}
