/*
 * Hosts a NativeEpgEventsListView Forms element in WPF through a WpfEpgEventsListView control.
 * When the element changes, the old view loses its Renderer and NavRenderer links, the navigation
 * helper is reset and the old list is destroyed. For a new element, a list is created, set on the
 * view as Renderer and as the native control, and wrapped in a RendererNavigationHelper; it is
 * then initialized with that helper. Focus changes go to the helper first and then to the list.
 */
using PriroRel.MyViews.UIEpg;
using PriroRel.WPF.Renderers.Helpers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using UIC;
using Xamarin.Forms.Platform.WPF;

namespace PriroRel.WPF.Renderers
{
    using PriroRel.MyViews;
    using PriroRel.WPF.Renderers.NativeEpg;
    using Xamarin.Forms;

    class NativeEpgEventsListViewRenderer : ViewRenderer<View, System.Windows.Controls.ListView>, NativeChannelListView.INativeChannelListViewRenderer 
    {

        public WpfEpgEventsListView _List = null;

        private RendererNavigationHelper _Helper;
        private NativeEpgEventsListView _View;
        protected override void OnElementChanged(Xamarin.Forms.Platform.WPF.ElementChangedEventArgs<View> e)
        {
            base.OnElementChanged(e);
            if (e.OldElement != null)
            {
                if (_View != null)
                {
                    _View.Renderer = null;
                    _View.NavRenderer = null;
                }
                if (_Helper != null)
                {
                    _Helper.ResetControl();
                }
                if (_List != null)
                {
                    _List.OnDestroy();
                    _List = null;
                }
            }

            if (e.NewElement != null)
            {
                // The cast throws InvalidCastException if this renderer is used for another view
                // type.
                _View = (NativeEpgEventsListView)e.NewElement;
                _List = new WpfEpgEventsListView(_View);
                _List.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
                ((NativeEpgEventsListView)this.Element).Renderer = _List;
                SetNativeControl(_List);
                _Helper = new RendererNavigationHelper(_List, _View, _View._FormsMyControlHelper);
                _View.NavRenderer = this;
                
                // Runs last because it receives the helper created just above.
                _List.AfterFormsRendererInit(_Helper);

            }
        }

        /// <summary>
        /// The helper is told first; on gaining focus, the WPF list takes keyboard focus before it
        /// is told of the change.
        /// </summary>
        public void INativeFocusAPI_OnFocusChanged(bool hasFocus)
        {
            _Helper.INativeFocusAPI_OnFocusChanged(hasFocus);
            if (_List != null)
            {


                if (hasFocus)
                {
                    _List.Focus();
                }

                _List.MyOnFocusChanged(hasFocus);


            }
        }

        /// <summary>
        /// Converts the Forms view bounds to the shared rectangle type.
        /// </summary>
        public UICRect IMyFocusable_GetCurrentFocusRect()
        {
            return FrameworkConverter.ToUICRect(_View.Bounds);
        }
    }
}
