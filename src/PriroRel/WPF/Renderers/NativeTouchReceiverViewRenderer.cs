/*
 * Gives a NativeTouchReceiverView a transparent WPF Grid as its native control and attaches a
 * RendererNavigationHelper to it.
 */
using PriroRel.MyViews;
using PriroRel.WPF.Renderers.Helpers;
using System.Windows.Controls;
using System.Windows.Media;
using Xamarin.Forms.Platform.WPF;

namespace PriroRel.WPF.Renderers
{
    class NativeTouchReceiverViewRenderer : ViewRenderer<Xamarin.Forms.View, Grid>
    {
        NativeTouchReceiverView _View;
        private RendererNavigationHelper _Helper;
       
        protected override void OnElementChanged(Xamarin.Forms.Platform.WPF.ElementChangedEventArgs<Xamarin.Forms.View> e)
        {
            base.OnElementChanged(e);
            if (e.OldElement != null)
            {
                if (_Helper != null)
                {
                    _Helper.ResetControl();
                }
                _Helper = null;
            }

            // A new helper is made only when none exists. An old element's helper is reset and
            // cleared above, so a replacement element gets its own.
            if ((e.NewElement != null) && (_Helper == null))
            {
               _View= (NativeTouchReceiverView)e.NewElement;

                // The Grid is created once and reused across element changes.
                if (Control == null)
                {
                    
                    var grid1 = new Grid();                    
                    SetNativeControl(grid1);
                    // A Transparent brush, unlike a null background, makes WPF hit-test the empty
                    // Grid so it receives mouse input.
                    grid1.Background = System.Windows.Media.Brushes.Transparent;
                   
                }
                _Helper = new RendererNavigationHelper(Control, _View, _View._FormsMyControlHelper);
            }


        }
        
        /// <summary>
        /// Always reports that pointer capture was not taken.
        /// </summary>
        public bool CapturePointer(bool enable)
        {
            return false;
        }

    }
}
