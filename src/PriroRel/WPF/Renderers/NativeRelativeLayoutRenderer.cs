/*
 * Renders a NativeRelativeLayout through the stock WPF layout renderer and adds background
 * handling. On attach it registers itself as the view's Renderer2 and applies the view's
 * background type through a ViewBackgroundHelper bound to the native control, forcing the first
 * update. Later background type changes go through the same helper, while MySetBackgroundColor
 * replaces the control's background with a solid brush directly.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.WPF;
using PriroRel.WPF.Renderers.Helpers;
using PriroRel.MyViews;
using UIC;
using PriroRel.WPF.Code;
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls;

namespace PriroRel.WPF.Renderers
{
    class NativeRelativeLayoutRenderer : Xamarin.Forms.Platform.WPF.LayoutRenderer, PriroRel.MyViews.NativeStackLayout.INativeStackLayout
    {
        NativeRelativeLayout    _View;
        ViewBackgroundHelper    _ViewBackgroundHelper;

        public NativeRelativeLayoutRenderer()
        {
        }

        protected override void OnElementChanged(Xamarin.Forms.Platform.WPF.ElementChangedEventArgs<Xamarin.Forms.Layout> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                _View = (NativeRelativeLayout)e.NewElement;

                _View.Renderer2 = this;

                _ViewBackgroundHelper = new ViewBackgroundHelper(Control, false, _View);
                _ViewBackgroundHelper.UpdateBackgroundType(_View.MyBackgroundType, true);
            }
        }

        public void MySetBackgroundColor(Xamarin.Forms.Color color)
        {
            Control.Background = new System.Windows.Media.SolidColorBrush(color.FormsColor2WPF());
        }
        public void UpdateBackgroundType(PriroRel.MyViews.NativeGradientBackground.EBackgroundType type, bool force)
        {
            _ViewBackgroundHelper.UpdateBackgroundType(type, force);
        }

        /// <summary>
        /// Pointer capture is never taken here; the request always reports false.
        /// </summary>
        public bool CapturePointer(bool enable)
        {
            return false;
        }

    }
}
