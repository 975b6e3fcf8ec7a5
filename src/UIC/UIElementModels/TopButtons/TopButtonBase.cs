using PriroRel.UIElements.TopPanel;
using UIC.AppWindows;

namespace UIC.UIElementModels.TopButtons
{
    // A button of a toolbar: its image and click; shown while it is wanted (bEnabledVisible, decided on each
    // change of the window's modes) and the toolbar has room for it (ITopPanelItem_UpdateWidthPull).
    public abstract class TopButtonBase : ITopPanelItem
    {
        public TopButtonsParams _ButtonBaseParams;
        protected ITopButtonView _View;
        protected bool bEnabledVisible = true;
        bool _bViewVisible;

        protected TopButtonBase(IGroup parent, TopButtonsParams p)
        {
            _ButtonBaseParams = p;
            _View = new TopButtonView(parent, this);
            _bViewVisible = true;
        }

        protected AppWindow OwnerAppWindow => _ButtonBaseParams.OwnerAppWindow;

        public abstract string GetImageName();
        public abstract void OnClick();

        // The window's left-menu and video modes changed: is the button wanted now?
        public virtual void OnUpdateVisible(ELeftPanelMode mode, EVideoPanelMode videoMode)
        {
        }

        protected void SetEnabledVisible(bool v)
        {
            bEnabledVisible = v;
            if (!v)
                SetViewVisible(false);
        }

        void SetViewVisible(bool v)
        {
            _View.ITopButtonView_SetVisible(v);
        }

        // The view's visibility changed (by the room it got).
        public void OnViewVisibleChange(bool v)
        {
            _bViewVisible = v;
        }

        public void UpdateImage()
        {
            _View.ITopButtonView_UpdateImage(true);
        }

        public void SetFocusable(bool v)
        {
            _View.ITopButtonView_SetFocusable(v);
        }

        public void SetSizeAndMargin()
        {
            _View.ITopButtonView_SetSizeAndMargin();
        }

        public virtual void OnDestroy()
        {
        }

        public bool ITopPanelItem_UpdateWidthPull(ref double parentWidth)
        {
            double w = _View.ITopButtonView_GetWidth();
            bool v = bEnabledVisible && parentWidth > w;
            SetViewVisible(v);
            if (!v)
                return false;
            parentWidth -= w;
            return true;
        }
    }
}
