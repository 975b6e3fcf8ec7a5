namespace UIC.AppWindows
{
    // A page of the left menu as the left menu manager handles it: created for a mode, shown, asked for its
    // caption, given keys, buttons and commands, destroyed. The platform's LeftPageForms overrides it.
    public class UicBaseLeftPage
    {
        public virtual string GetCaption()
        {
            return null;
        }

        // The page's view was added to the menu place.
        public virtual void AfterAddView()
        {
        }

        // The show animation ended.
        public virtual void OnAfterShowAnimation()
        {
        }

        public virtual void ContainerOnDestroy()
        {
        }

        public virtual void OnBeforeDestroy()
        {
        }

        public virtual void OnDestroy()
        {
        }

        // True if handled.
        public virtual bool SendSimpleCommand(EUICSimpleCommands cmd)
        {
            return false;
        }

        // True if handled.
        public virtual bool OnMenuButton()
        {
            return false;
        }

        // BACK on the page: the page's cancel or back button; true if handled.
        public bool OnBackPressed(bool isHardwareKey)
        {
            return OnDialogButton(IsCancelBackButton() ? EMenuPanelDialogButton.CANCEL : EMenuPanelDialogButton.BACK, isHardwareKey);
        }

        // True if handled.
        protected virtual bool OnDialogButton(EMenuPanelDialogButton btn, bool isHardwareKey)
        {
            return false;
        }

        // The back button cancels (its caption "Cancel").
        protected virtual bool IsCancelBackButton()
        {
            return false;
        }

        public virtual ChList.Node GetCurrentNodeIfChannelList()
        {
            return null;
        }

        public virtual void UpdateNodeIfChannelList(ChList.Node node)
        {
        }

        public virtual void OnSaveInstanceState(MyBundle state)
        {
        }

        public virtual void OnUpdateOfParameter(MenuPanelInitParams imps)
        {
        }
    }
}
