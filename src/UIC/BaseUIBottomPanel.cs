using UIC.AppWindows;
using UIC.Helpers;
using Xamarin.Forms;

namespace UIC
{
    // A panel of the OSD's bottom place (channel info, volume, zoom): the OSD manager makes its view (CreateView),
    // adds it, then calls AfterCreate; UpdateInformation when the channel changes, OnTimer each tick, keys first to OsdOnKeypress, OnDestroy when it is replaced.
    public abstract class BaseUIBottomPanel
    {
        public readonly AppWindow OwnerAppWindow;

        protected BaseUIBottomPanel(AppWindow owner)
        {
            OwnerAppWindow = owner;
        }

        public abstract View CreateView();

        // The view is in the OSD.
        public virtual void AfterCreate()
        {
        }

        public virtual void UpdateInformation()
        {
        }

        public virtual void OnTimer()
        {
        }

        // True when the panel took the key; a panel that takes none leaves it to the others.
        public virtual bool OsdOnKeypress(UICKeyEventArgs args, ref bool ProcessByGui)
        {
            return false;
        }

        public virtual void OnDestroy()
        {
        }
    }
}
