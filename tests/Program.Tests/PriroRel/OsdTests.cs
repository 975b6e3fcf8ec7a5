using System;
using System.Collections.Generic;
using System.Linq;
using CPC.Engines;
using PriroRel.MyViews;
using PriroRel.OSD;
using Program.Tests.Start;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using UIC.Actions;
using UIC.AppWindows;
using UIC.Helpers;
using Xamarin.Forms;
using Xunit;
using static UIC.PlatformDepended.API;

namespace Program.Tests.PriroRel
{
    // The on-screen displays of the main window (channel info, volume, zoom, toolbar, top panel items, search box),
    // in the OSD's places as the TV panel gives them, driven by keys and touches.
    public class OsdTests : IDisposable
    {
        readonly SimpleGradientSingleLayout _Bottom = new SimpleGradientSingleLayout(true, false);
        readonly SimpleGradientSingleLayout _Top = new SimpleGradientSingleLayout(true, false);

        public void Dispose()
        {
            Osd?.OnDoneParentPanel();
            AppStart.Reset();
            Audio._m.OnStart(100, false, 5);
            Audio._m.bSpdifOverPcmMode = false;
            MobileFullscreenMode.bFullscreen = false;
            Main.g_IVideoWindow = null;
            UIC.Managers.InputTypeManager.bTouchPressent = false;
        }

        class Owner : OSDManagerForms.IOSDManagerOwner
        {
            public void OSDManagerOwner_SetTopTranserency(bool tr) { }
            public void OSDManagerOwner_SetBottomTranserency(bool tr) { }
        }

        static OSDManagerForms Osd => AppStart.Window?.OSD as OSDManagerForms;

        // The program started; its OSD in the places of a TV panel.
        void Show(double width = 1280)
        {
            AppStart.Start(width);
            Osd.OnInitParentPanel(new Owner(), _Bottom, _Top);
        }

        static bool Key(MyKeycode k, bool down = true)
        {
            bool gui = false;
            return Osd.OsdOnKeypress(new UICKeyEventArgs(k, 0, down), ref gui);
        }

        static IEnumerable<Element> All(Element e)
        {
            yield return e;
            var children = e is Layout l ? l.Children : Enumerable.Empty<Element>();
            foreach (var c in children.ToList())
                foreach (var d in All(c))
                    yield return d;
        }

        static T Find<T>(SimpleGradientSingleLayout place) where T : Element => All(place.Content).OfType<T>().FirstOrDefault();

        static void Touch(SKCanvasView view, SKTouchAction action, float x)
        {
            view.Layout(new Rectangle(0, 0, 100, 20));
            ((ISKCanvasViewController)view).OnTouch(new SKTouchEventArgs(1, action, SKMouseButton.Left, SKTouchDeviceType.Mouse, new SKPoint(x, 10), action != SKTouchAction.Released));
        }

        static string ImageOf(ImageButtonView b) => System.IO.Path.GetFileNameWithoutExtension((b.Source as FileImageSource)?.File);

        [Fact]
        public void Volume_keys_and_slider_in_the_volume_osd()
        {
            Audio._m.OnStart(50, false, 5);
            MobileFullscreenMode.bFullscreen = true;
            Show();
            var clock = Find<ClockView>(_Top);
            Assert.NotNull(Osd.InfoButtonPanelOrNull);

            Assert.True(Key(MyKeycode.DPAD_RIGHT));
            Assert.Equal(55, Audio._m.Volume100);
            Assert.Null(Osd.InfoButtonPanelOrNull);
            var slider = Find<VolumeView>(_Bottom);
            Assert.NotNull(slider);
            Key(MyKeycode.DPAD_RIGHT);
            Assert.Equal(60, Audio._m.Volume100);
            Key(MyKeycode.DPAD_LEFT);
            Assert.Equal(55, Audio._m.Volume100);
            Assert.True(Key(MyKeycode.DPAD_RIGHT, false));
            Assert.Equal(55, Audio._m.Volume100);

            var mute = All(_Bottom.Content).OfType<ImageButtonView>().Single();
            Key(MyKeycode.ENTER);
            Assert.True(Audio._m.bMute);
            Assert.Equal("toolbar_mute", ImageOf(mute));
            Key(MyKeycode.ENTER);
            Assert.False(Audio._m.bMute);
            Assert.Equal("toolbar_mute_off", ImageOf(mute));

            Touch(slider, SKTouchAction.Moved, 42);
            Assert.Equal(42, Audio._m.Volume100);
            Assert.Equal("42%", clock.Text);
            Touch(slider, SKTouchAction.Released, 42);
            Assert.DoesNotContain("%", clock.Text);

            Audio._m.OnChangeSpdifOverPcmMode(true);
            Assert.Equal(0, slider._CurrentValue);
            Touch(slider, SKTouchAction.Moved, 80);
            Assert.Equal(42, Audio._m.Volume100);

            Assert.True(Key(MyKeycode.BACK));
            Assert.True(Osd.IsNoneOrSubtitles);
            Assert.Null(_Bottom.Content);
        }

        // The video window's zoom as the playback keeps it; the zooms set, in order.
        class VideoWindow : IVideoWindow
        {
            public int Zoom = 100;
            public List<int> Sets = new List<int>();
            public void IVideoWindow_SetZoom(int percent) { Sets.Add(Zoom = percent); }
            public int IVideoWindow_GetZoom() { return Zoom; }
            public void IVideoWindow_SetRatioManual(BaseTypes.Ratio ratio) { }
            public void IVideoWindow_LetterBox(BaseTypes.ELetterBox lb) { }
            public BaseTypes.Ratio IVideoWindow_GetRatio() { return null; }
        }

        [Fact]
        public void Zoom_osd_by_key_slider_and_100_button()
        {
            var video = new VideoWindow();
            Main.g_IVideoWindow = video;
            UIC.Managers.InputTypeManager.bTouchPressent = true;
            Show();

            ActionsManager._m.Execute(EAction.osd_up3);
            var slider = Find<ZoomCustomView>(_Bottom);
            var label = Find<DescriptionLabel>(_Bottom);
            Assert.Equal("105%", label.Text);
            Touch(slider, SKTouchAction.Moved, 50);
            Touch(slider, SKTouchAction.Moved, 50);
            Assert.Equal(new[] { 105, 125 }, video.Sets);
            Assert.Equal("125%", label.Text);
            Touch(slider, SKTouchAction.Moved, 0);
            Assert.Equal("50%", label.Text);
            Touch(slider, SKTouchAction.Moved, 100);
            Assert.Equal("200%", label.Text);

            Key(MyKeycode.ENTER);
            Assert.Equal("100%", label.Text);
            Touch(slider, SKTouchAction.Moved, 50);
            var button = All(_Bottom.Content).OfType<TextButtonView>().Single(b => b.Text == "100%");
            button._FormsMyControlHelper.CallClick2();
            Assert.Equal(100, video.Zoom);
            Assert.Equal("100%", label.Text);
            Assert.True(Key(MyKeycode.BACK));
            Assert.Null(_Bottom.Content);
        }

        [Fact]
        public void Volume_keys_are_the_left_menus_while_it_is_open()
        {
            Audio._m.OnStart(50, false, 5);
            Show();
            AppStart.Window.IUIMainApi_SwitchMode(ELeftPanelMode.ChannelListMode, EVideoPanelMode.Unknown);
            Assert.Equal(ELeftPanelMode.ChannelListMode, AppStart.Window.IUIMainApi_GetMenuMode());
            Assert.False(Key(MyKeycode.DPAD_RIGHT));
            Assert.Equal(50, Audio._m.Volume100);
        }
    }
}
