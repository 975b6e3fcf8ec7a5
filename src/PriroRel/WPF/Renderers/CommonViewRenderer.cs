/*
 * Makes each Forms ScrollView rendered on WPF use logical, item-based scrolling by setting
 * CanContentScroll on the native ScrollViewer once a new element is attached and its control
 * exists.
 */
using Xamarin.Forms.Platform.WPF;
using Xamarin.Forms;
using System.Windows.Controls;

namespace PriroRel.WPF.Renderers
{
    class CommonViewRenderer : Xamarin.Forms.Platform.WPF.ScrollViewRenderer
    {
        public CommonViewRenderer()
        {

        }
        protected override void OnElementChanged(ElementChangedEventArgs<ScrollView> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                if(Control != null)
                {
                    Control.CanContentScroll = true;
                }
            }
        }
    }
}
