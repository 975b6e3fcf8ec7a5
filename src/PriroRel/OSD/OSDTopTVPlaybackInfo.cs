using System;
using Xamarin.Forms;

using PriroRel.MyViews;
using UIC;

namespace PriroRel.OSD
{
    // The playback information of the OSD's top (indicators of what plays): makes its indicator images, an image
    // button of the indicators' size whose click (if given) runs the action.
    class OSDTopTVPlaybackInfo
    {
        public static ImageButtonView CreateImgeViewIndicatod(string imageName, Action click)
        {
            var b = new ImageButtonView(false);
            b.SwitchTo(imageName);
            b.WidthRequest = b.HeightRequest = Dimentions.OsdIndicatorButtonSize;
            b.VerticalOptions = LayoutOptions.Center;
            if (click != null)
                b._FormsMyControlHelper.Click += click;
            return b;
        }
    }
}
