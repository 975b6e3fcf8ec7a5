using System;
using BaseEngine;
using CPC.Engines;
using PriroRel.MyViews;
using UIC.AppWindows;
using Xamarin.Forms;

namespace PriroRel.OSD.ChannelInfo
{
    // The time-shift navigation buttons of the channel info: a step back and a step forward in the current
    // playback, after which the time-shift bar is drawn again.
    class NavigationButtons
    {
        const int StepSeconds = 10;

        BaseTimeShiftTrackBarView _Bar;

        public NavigationButtons(StackLayout parent, BaseTimeShiftTrackBarView bar, AppWindow wnd)
        {
            _Bar = bar;
            parent.Children.Add(CreateButton("toolbar_rewind", -StepSeconds));
            parent.Children.Add(CreateButton("toolbar_forward", StepSeconds));
        }

        ImageButtonView CreateButton(string image, int seconds)
        {
            var b = new ImageButtonView(false);
            b.Source = JalneRia.UIImagesManager.MyImageFromResource(image);
            b.HeightRequest = UIC.Dimentions.OsdIndicatorButtonSize;
            b.WidthRequest = UIC.Dimentions.OsdIndicatorButtonSize;
            b._FormsMyControlHelper.Click += () => Step(seconds);
            return b;
        }

        void Step(int seconds)
        {
            Graph g = Main.GetCurrentGraph();
            if (g == null)
                return;
            g.NavChangePosition(TimeSpan.FromSeconds(seconds), true);
            if (_Bar != null)
                _Bar.InvalidateFromModel();
        }
    }
}
