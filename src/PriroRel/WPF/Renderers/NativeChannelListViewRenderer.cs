/*
 * Connects a NativeChannelListView to a native WpfChannelListView and keeps the two linked in both
 * directions. When an element is detached, the view's Renderer and NavRenderer links are cleared,
 * the navigation helper is reset and the native list is destroyed. When an element is attached, a
 * list is built from the view's model and stored both as the view's Renderer and as the native
 * control. It is then wrapped in a RendererNavigationHelper, and only after that finished with
 * AfterFormsRendererInit and given a context menu. Focus changes reach the helper first, then the
 * list.
 */
using System.Windows.Controls;
using Xamarin.Forms.Platform.WPF;
using Xamarin.Forms;
using PriroRel.MyViews;
using PriroRel.WPF.Renderers.Helpers;
using UIC.AppWindows;
using PriroRel.WPF.Code;
using PriroRel.WPF.Renderers.NativeChannelList;


namespace PriroRel.WPF.Renderers
{
    class NativeChannelListViewRenderer : ViewRenderer<View, System.Windows.Controls.ListView>, PriroRel.MyViews.NativeChannelListView.INativeChannelListViewRenderer
    {
        public WpfChannelListView _List;
        RendererNavigationHelper _Helper;
        NativeChannelListView _View;

        public NativeChannelListViewRenderer()
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<View> e)
        {
            base.OnElementChanged(e);

            if (e.OldElement != null)
            {
                if(_View != null)
                {
                    _View.Renderer = null;
                    _View.NavRenderer = null;
                }

                if(_Helper != null)
                {
                    _Helper.ResetControl();
                }

                if(_List != null)
                {
                    _List.OnDestroy();
                    _List = null;
                }
            }

            if (e.NewElement != null)
            {
                _View = (NativeChannelListView)e.NewElement;

                _List = new WpfChannelListView(_View._Model, _View);

                ((NativeChannelListView)Element).Renderer = _List;

                SetNativeControl(_List);

                // Created after SetNativeControl because it needs the finished list, and before
                // AfterFormsRendererInit, which receives it.
                _Helper = new RendererNavigationHelper(_List, _View, _View._FormsMyControlHelper);

                _View.NavRenderer = this;

                _List.AfterFormsRendererInit(_Helper);

                PriroRel.Code.FtvPopupMenus.SetChannelListContextMenu(_List, _List, AppWindowsManager.CurrentWindow);
            }
        }

        public void INativeFocusAPI_OnFocusChanged(bool hasFocus)
        {
            _Helper.INativeFocusAPI_OnFocusChanged(hasFocus);

            if (_List != null)
            {
                // Keyboard focus is pulled into the list only when focus is gained;
                // MyOnFocusChanged is told in both cases.
                if (hasFocus) _List.Focus();
                _List.MyOnFocusChanged(hasFocus);
            }
        }

        /// <summary>
        /// Reports the Forms bounds of the view as the focus rectangle; new hides the base member
        /// of the same name.
        /// </summary>
        public new UIC.UICRect IMyFocusable_GetCurrentFocusRect()
        {
            return _View.Bounds.ToUICRect();
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
        }
    }
}
