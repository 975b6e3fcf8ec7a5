/*
 * Tests the main window's on-screen displays by starting the program with `Show`, placing its OSD
 * into two gradient layouts that stand for the bottom and top places, and then driving it with
 * keys, touches, clicks and timer ticks. Views are found by walking the element tree of a place
 * with `All` and `Find`, and `Shown` counts only views visible up through every ancestor.
 * Playback, recording and EPG are reached through the program's static engines and stores, so
 * `Dispose` restores each static that any test changes. Each test must call `Show` before using
 * `Osd`, because `Osd` is null until the window exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseEngine;
using BaseTypes;
using CPC.Engines;
using CPC.Engines.ProgEngine;
using EPG;
using EPG.Data;
using JalneRia;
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
        /// <summary>
        /// The bottom OSD place, where the channel info, volume and zoom panels appear.
        /// </summary>
        readonly SimpleGradientSingleLayout _Bottom = new SimpleGradientSingleLayout(true, false);
        /// <summary>
        /// The top OSD place, which holds the toolbar grid.
        /// </summary>
        readonly SimpleGradientSingleLayout _Top = new SimpleGradientSingleLayout(true, false);

        /// <summary>
        /// Captured when the instance is created, before the constructor replaces it, so `Dispose`
        /// can put back the process-wide EPG storage.
        /// </summary>
        readonly EpgStorage _Epg = EpgInstance.MainStorage;

        public OsdTests()
        {
            // Each test fills its own empty EPG storage, so events from one test never reach
            // another.
            EpgInstance.MainStorage = new EpgStorage();
        }

        public void Dispose()
        {
            EpgInstance.MainStorage = _Epg;
            CurrentChannelStore.Set(GraphID.Current(), null);
            GraphStatus.LastError = null;
            GraphPlaybackInfo.LastValue = null;
            // Null-conditional because a test that fails before `Show` leaves no window.
            Osd?.OnDoneParentPanel();
            Main.Engines.ProgEngine.Engine_Stop();
            AppStart.Reset();
            Audio._m.Volume100 = 100;
            Audio._m.bMute = false;
            Audio.ControlType = Audio.EControlType.Software;
            Audio._m.bSpdifOverPcmMode = false;
            MobileFullscreenMode.bFullscreen = false;
            global::PriroRel.FtvPlatformDepended.BatteryLevel.g_bPresent = false;
            global::PriroRel.FtvPlatformDepended.BatteryLevel.g_Level = 1f;
            Main.g_IVideoWindow = null;
            UIC.Managers.InputTypeManager.bTouchPressent = false;
        }

        /// <summary>
        /// A do-nothing owner; these tests check no transparency changes.
        /// </summary>
        class Owner : OSDManagerForms.IOSDManagerOwner
        {
            public void OSDManagerOwner_SetTopTranserency(bool tr) { }
            public void OSDManagerOwner_SetBottomTranserency(bool tr) { }
        }

        /// <summary>
        /// Null before `AppStart.Start` or when the window's OSD is of another type.
        /// </summary>
        static OSDManagerForms Osd => AppStart.Window?.OSD as OSDManagerForms;

        // The program started; its OSD in the places of a TV panel.
        void Show()
        {
            AppStart.Start();
            Osd.OnInitParentPanel(new Owner(), _Bottom, _Top);
        }

        static bool Key(MyKeycode k, bool down = true)
        {
            bool gui = false;
            // Returns whether the OSD handled the key; the `ref` flag is discarded.
            return Osd.OsdOnKeypress(new UICKeyEventArgs(k, 0, down), ref gui);
        }

        static IEnumerable<Element> All(Element e)
        {
            yield return e;
            // Only layouts are descended into; any other element ends its branch.
            var children = e is Layout l ? l.Children : Enumerable.Empty<Element>();
            // `ToList` takes a copy, so a handler that changes the children during the walk does
            // not break the enumeration.
            foreach (var c in children.ToList())
                foreach (var d in All(c))
                    yield return d;
        }

        /// <summary>
        /// Depth-first, so the outermost match in tree order is returned, or null if there is none.
        /// </summary>
        static T Find<T>(SimpleGradientSingleLayout place) where T : Element => All(place.Content).OfType<T>().FirstOrDefault();

        static void Touch(SKCanvasView view, SKTouchAction action, float x)
        {
            // A width of 100 makes the x coordinate read as a percentage of the slider: x 42 gives
            // 42.
            view.Layout(new Rectangle(0, 0, 100, 20));
            ((ISKCanvasViewController)view).OnTouch(new SKTouchEventArgs(1, action, SKMouseButton.Left, SKTouchDeviceType.Mouse, new SKPoint(x, 10), action != SKTouchAction.Released));
        }

        /// <summary>
        /// Compares icons by file name without folder or extension; yields null if the source is
        /// not a file image.
        /// </summary>
        static string ImageOf(ImageButtonView b) => System.IO.Path.GetFileNameWithoutExtension((b.Source as FileImageSource)?.File);

        [Fact]
        public void Volume_keys_and_slider_in_the_volume_osd()
        {
            // Starts at volume 50, and each key press then moves it by 5.
            Audio._m.OnStart(50, false, 5);
            // Fullscreen gives the top place its toolbar and clock, which show the percentages
            // below.
            MobileFullscreenMode.bFullscreen = true;
            Show();
            var clock = Find<ClockView>(_Top);
            Assert.NotNull(Osd.InfoButtonPanelOrNull);

            // The first press both opens the volume OSD, closing the channel info, and applies a
            // step: 50 to 55.
            Assert.True(Key(MyKeycode.DPAD_RIGHT));
            Assert.Equal(55, Audio._m.Volume100);
            Assert.Null(Osd.InfoButtonPanelOrNull);
            var slider = Find<VolumeView>(_Bottom);
            Assert.NotNull(slider);
            Key(MyKeycode.DPAD_RIGHT);
            Assert.Equal(60, Audio._m.Volume100);
            Key(MyKeycode.DPAD_LEFT);
            Assert.Equal(55, Audio._m.Volume100);
            // Key-up is reported as handled but does not change the volume.
            Assert.True(Key(MyKeycode.DPAD_RIGHT, false));
            Assert.Equal(55, Audio._m.Volume100);

            // `Single` also checks that the volume panel has exactly one image button, the mute
            // toggle.
            var mute = All(_Bottom.Content).OfType<ImageButtonView>().Single();
            Key(MyKeycode.ENTER);
            Assert.True(Audio._m.bMute);
            Assert.Equal("toolbar_mute", ImageOf(mute));
            Key(MyKeycode.ENTER);
            Assert.False(Audio._m.bMute);
            Assert.Equal("toolbar_mute_off", ImageOf(mute));

            // On the 100-wide slider, x 42 sets 42%, which the clock shows while the finger is
            // down.
            Touch(slider, SKTouchAction.Moved, 42);
            Assert.Equal(42, Audio._m.Volume100);
            Assert.Equal("42%", clock.Text);
            Touch(slider, SKTouchAction.Released, 42);
            Assert.DoesNotContain("%", clock.Text);

            // In this mode the slider reads 0 and ignores touches, so the volume stays at 42.
            Audio._m.OnChangeSpdifOverPcmMode(true);
            Assert.Equal(0, slider._CurrentValue);
            Touch(slider, SKTouchAction.Moved, 80);
            Assert.Equal(42, Audio._m.Volume100);

            // BACK closes the panel and leaves the bottom place empty.
            Assert.True(Key(MyKeycode.BACK));
            Assert.True(Osd.IsNoneOrSubtitles);
            Assert.Null(_Bottom.Content);
        }

        // The video window's zoom as the playback keeps it; the zooms set, in order.
        class VideoWindow : IVideoWindow
        {
            public int Zoom = 100;
            public List<int> Sets = new List<int>();
            /// <summary>
            /// Records each set value in order, so repeated sets of the same value show up in
            /// `Sets`.
            /// </summary>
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
            // Touch input is reported present, so the zoom panel shows its touch controls, such as
            // the slider and the "100%" button.
            UIC.Managers.InputTypeManager.bTouchPressent = true;
            Show();

            // Opening the zoom OSD with this action also steps 100 to 105.
            ActionsManager._m.Execute(EAction.osd_up3);
            var slider = Find<ZoomCustomView>(_Bottom);
            var label = Find<DescriptionLabel>(_Bottom);
            Assert.Equal("105%", label.Text);
            Touch(slider, SKTouchAction.Moved, 50);
            Touch(slider, SKTouchAction.Moved, 50);
            // Two touches at the same point give only one set: x 50 maps to 125.
            Assert.Equal(new[] { 105, 125 }, video.Sets);
            Assert.Equal("125%", label.Text);
            // The mapping is linear from 50% at x 0 to 200% at x 100: 50 + x * 1.5, so x 50 gives
            // 125.
            Touch(slider, SKTouchAction.Moved, 0);
            Assert.Equal("50%", label.Text);
            Touch(slider, SKTouchAction.Moved, 100);
            Assert.Equal("200%", label.Text);

            // ENTER resets the zoom to 100%.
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

        /// <summary>
        /// Only the label's own visibility is checked, not its parents'. `SingleOrDefault` throws
        /// if two visible labels share the text.
        /// </summary>
        Label Text(string text) => All(_Bottom.Content).OfType<Label>().SingleOrDefault(l => l.Text == text && l.IsVisible);

        static Channel News() => new Channel { m_ID = new ChannelID(default(DeviceID), 7), m_Caption = "News 24", m_Url = "http://tv/news", m_RawParams = "11766 H 27500", ChannelType = EChannelType.TV };

        // The channel's EPG: an event begun 12 of its 30 minutes ago, the next, the one after.
        static void Epg(Channel ch)
        {
            // A single `now` keeps every expected time consistent. The running event has 18 of its
            // 30 minutes left, so progress is 12/30 = 40%, the next event starts at now+18 and the
            // one after at now+48.
            DateTime now = DateTime.UtcNow, begin = now.AddMinutes(-12);
            var ec = new EpgChannel(ch);
            ec.Events.Events.Add(new EpgEvent(begin, begin.AddMinutes(30), "Weather", "Rain later"));
            ec.Events.Events.Add(new EpgEvent(begin.AddMinutes(30), begin.AddMinutes(60), "Sport", ""));
            ec.Events.Events.Add(new EpgEvent(begin.AddMinutes(60), begin.AddMinutes(90), "Film", ""));
            EpgInstance.MainStorage.Add(ec);
        }

        [Fact]
        public void Channel_info_shows_the_channel_its_epg_format_and_record()
        {
            UIC.Managers.InputTypeManager.bTouchPressent = true;
            MobileFullscreenMode.bFullscreen = true;
            Show();
            var ch = News();
            Epg(ch);
            Main.SetChannel(ch, GraphID.Current());
            Graph g = Main.GetCurrentGraph();
            // The media properties give the format line, and the two audio streams and subtitles
            // flag drive the two indicators checked below.
            DirectEngineApiBackApi.OnMediaProperties(g.ID.UnsafeID, "m_Width=1920;m_Height=1080;m_FrameRate=25;m_AudioStreams=2;m_IsSubtitlesPresent=1");
            var info = Osd.InfoButtonPanelOrNull;
            info.UpdateInformation();

            Assert.NotNull(Text("News 24"));
            Assert.Equal(MyColors.SecondColor, Text("1920x1080 25 fps").TextColor);
            Assert.NotNull(Text("http://tv/news"));
            Assert.NotNull(Text("Weather"));
            Assert.NotNull(Text("Rain later"));
            Assert.Equal(40, Find<MyProgressBar>(_Bottom).Value100);
            Assert.NotNull(Text("18 min"));
            string at(int min) => DateTime.UtcNow.AddMinutes(min).ToLocalTime().ToString("HH:mm");
            Assert.NotNull(Text(at(18) + " Sport"));
            Assert.NotNull(Text(at(48) + " Film"));
            // Outside an error, the INFO key is not handled by the channel info.
            Assert.False(Key(MyKeycode.INFO));

            // The traffic graph once, after the transponder; its touch puts the middle speed on the clock.
            info.UpdateInformation();
            var graph = All(_Bottom.Content).OfType<TrafficGraphView>().Single();
            Assert.Equal(2, ((Layout)graph.Parent).Children.ToList().IndexOf(graph));
            GraphPlaybackInfo.LastValue = new GraphPlaybackInfo { Signal = { m_TrafficSpeedMiddle = 4200 } };
            // The false touch shows the signal's middle traffic speed on the top clock, and the
            // true touch replaces it again.
            graph.OnTouch(false);
            Assert.Equal("4200", Find<ClockView>(_Top).Text);
            graph.OnTouch(true);
            Assert.NotEqual("4200", Find<ClockView>(_Top).Text);

            // Audio and subtitle indicators, hidden in a narrow zone.
            Assert.Equal(2, Shown<ImageButtonView>().Count());
            // At 30 pixels wide, every audio and subtitle indicator is hidden.
            _Bottom.Content.Layout(new Rectangle(0, 0, 30, 200));
            Assert.Empty(Shown<ImageButtonView>());

            // A recording: its file in the record row; a tap on its image, the record's dialog.
            int recordID = int.Parse(IEnginePlatformApi.g_EnginePlatformApi.EnAPI_Record_ThStart(g.ID, "/rec/News 24.ts", true, -1, 0, false));
            Osd.OnTimer();
            Assert.Single(Shown<Label>(), l => l.Text == "/rec/News 24.ts");
            var image = All(_Bottom.Content).OfType<ImageButtonView>().Single(b => b.GestureRecognizers.Any());
            ((TapGestureRecognizer)image.GestureRecognizers[0]).SendTapped(image);
            var dialog = (global::PriroRel.PopupDialogs.PopupBaseUIElementsDlg)global::PriroRel.PopupDialogs.PopupDialogsManager.IsAnyDialogOpened();
            Assert.Equal(UIC.PopupDialogs.EUIElementsDialogID.RecordProcessInfo, dialog.DialogID);
            // The dialog's parameters are private, so reflection reads the tag that identifies the
            // record.
            var tag = ((UIC.PopupDialogs.DialogParams)dialog.GetType().GetField("_Params", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(dialog)).Tag;
            Assert.Equal(recordID, ((RecordProcessID)tag).GetID());
            IEnginePlatformApi.g_EnginePlatformApi.EnAPI_Record_ThStop(g.ID, recordID);
            // After the stop, the next tick removes the file from the record row.
            Osd.OnTimer();
            Assert.DoesNotContain(Shown<Label>(), l => l.Text == "/rec/News 24.ts");
        }

        [Fact]
        public void Channel_info_in_error_offers_to_try_again_and_hides_the_next_epg_until_it_is_gone()
        {
            Show();
            var ch = News();
            Epg(ch);
            Main.SetChannel(ch, GraphID.Current());
            string next = DateTime.UtcNow.AddMinutes(18).ToLocalTime().ToString("HH:mm") + " Sport";
            Assert.NotNull(Text(next));

            // An error replaces the current and next events with the message in the error colour.
            GraphStatus.SetError(new TextErrorMsg("No signal"));
            Assert.Equal(MyColors.ErrorColor, Text("No signal").TextColor);
            Assert.Null(Text(next));
            Assert.Null(Text("Weather"));
            // The retry button is the only visible text button while in error.
            var again = All(_Bottom.Content).OfType<TextButtonView>().Single(b => b.IsVisible);
            var tries = new List<string>();
            Main.OnSetChannelOrFile += (c, f, m) => tries.Add(c.m_Caption);
            // In error, INFO is handled and retries the channel, as the button does; each try
            // reports the channel, hence two entries.
            Assert.True(Key(MyKeycode.INFO));
            again._FormsMyControlHelper.CallClick2();
            Assert.Equal(new[] { "News 24", "News 24" }, tries);

            // An OK status brings the EPG lines back.
            GraphStatus.SetStatus(ENetworkConnectionStatus.Ok);
            Assert.NotNull(Text(next));
            Assert.NotNull(Text("Weather"));
        }

        /// <summary>
        /// Walks up from the view to the place's content, so a view inside any hidden ancestor
        /// counts as not shown.
        /// </summary>
        IEnumerable<T> Shown<T>() where T : View => All(_Bottom.Content).OfType<T>().Where(v => { for (Element e = v; e != _Bottom.Content; e = e.Parent) if (!((View)e).IsVisible) return false; return true; });

        [Fact]
        public void Toolbar_items_show_in_order_while_the_width_lasts()
        {
            MobileFullscreenMode.bFullscreen = true;
            global::PriroRel.FtvPlatformDepended.BatteryLevel.g_bPresent = true;
            Show();
            var bar = (Grid)_Top.Content;
            var buttons = All(bar).OfType<ImageButtonView>().ToDictionary(b => ImageOf(b));
            // The expected order is the toolbar's creation order, since the dictionary is keyed in
            // the order `All` finds the buttons.
            Assert.Equal(new[] { "toolbar_back", "toolbar_mute_off", "toolbar_search", "toolbar_unlock", "toolbar_right_description_on", "toolbar_menu", "toolbar_minimize", "toolbar_close" }, buttons.Keys);
            var volume = (View)Find<VolumeView>(_Top).Parent;
            var left = (View)bar.Children[0];
            double sp = bar.ColumnSpacing, size = buttons["toolbar_menu"].WidthRequest;
            // The rest after 3 spacings and the left panel takes, in order: the menu, minimize, close, search
            // buttons, the volume, the battery, the clock, each with a spacing; the lock is last.
            double need = 3 * sp + left.Width + left.Margin.HorizontalThickness + 4 * (size + sp)
                + global::PriroRel.UIElements.TopPanel.TopPanelVolumeView.MinWidthConst + sp + size + sp + UIC.Dimentions.TextBoxWidth + sp + size;
            // One pixel more than the total, so `all` is the least whole width that fits every
            // item including the lock.
            int all = (int)Math.Floor(need) + 1;

            // With ample width, the volume takes its maximum width.
            bar.Layout(new Rectangle(0, 0, 3000, 60));
            Assert.Equal(global::PriroRel.UIElements.TopPanel.TopPanelVolumeView.MaxWidthConst, volume.WidthRequest);
            var items = new View[] { buttons["toolbar_menu"], buttons["toolbar_minimize"], buttons["toolbar_close"], buttons["toolbar_search"], volume, Find<BattaryLevelView>(_Top), Find<ClockView>(_Top) };
            bar.Layout(new Rectangle(0, 0, all, 60));
            Assert.All(items, v => Assert.True(v.IsVisible));
            Assert.True(buttons["toolbar_unlock"].IsVisible);
            // At the least width, the volume is shrunk below its maximum to make room.
            Assert.True(volume.WidthRequest < global::PriroRel.UIElements.TopPanel.TopPanelVolumeView.MaxWidthConst);
            // One pixel less drops the lock first, while every other item keeps its place.
            bar.Layout(new Rectangle(0, 0, all - 1, 60));
            Assert.All(items, v => Assert.True(v.IsVisible));
            Assert.False(buttons["toolbar_unlock"].IsVisible);

            // The volume only while the rest exceeds its least width.
            double beforeVolume = need - (sp + size + sp + UIC.Dimentions.TextBoxWidth + sp + size);
            bar.Layout(new Rectangle(0, 0, Math.Floor(beforeVolume) + 1, 60));
            Assert.True(volume.IsVisible);
            bar.Layout(new Rectangle(0, 0, Math.Floor(beforeVolume), 60));
            Assert.False(volume.IsVisible);
        }

        [Fact]
        public void Clock_tap_and_battery_touch()
        {
            MobileFullscreenMode.bFullscreen = true;
            global::PriroRel.FtvPlatformDepended.BatteryLevel.g_bPresent = true;
            // The level starts at 0.5; the later 0.51 is only 0.01 higher, below the 0.02 step, so
            // 50% is still expected.
            global::PriroRel.FtvPlatformDepended.BatteryLevel.g_Level = 0.5f;
            Show();
            var clock = Find<ClockView>(_Top);
            // The battery's level changes by 0.02 at least; a touch puts it on the clock, the finger up takes it away.
            Osd.OnTimer();
            global::PriroRel.FtvPlatformDepended.BatteryLevel.g_Level = 0.51f;
            Osd.OnTimer();
            var battery = Find<BattaryLevelView>(_Top);
            // Touches go to the invisible receiver next to the battery, not to the battery view
            // itself.
            var touch = ((Layout)battery.Parent).Children.OfType<NativeTouchReceiverView>().Single();
            touch._FormsMyControlHelper.MyTouchDip(5, 5, UIC.Actions.EMyTouchAction.Motion);
            Assert.Equal("50%", clock.Text);
            touch._FormsMyControlHelper.MyTouchDip(5, 5, UIC.Actions.EMyTouchAction.End);
            Assert.DoesNotContain("%", clock.Text);

            // With no channel, a clock click opens the TV content panel.
            clock._FormsMyControlHelper.CallClick2();
            Assert.Equal(EVideoPanelMode.TvContentPanel, AppStart.Window.IUIMainApi_VideoPanel_GetMode());
            var ch = News();
            Epg(ch);
            Main.SetChannel(ch, GraphID.Current());
            // With a channel that has EPG, a click opens the EPG list instead.
            clock._FormsMyControlHelper.CallClick2();
            Assert.Equal(EVideoPanelMode.EpgListPanel, AppStart.Window.IUIMainApi_VideoPanel_GetMode());
            // With this screenshot mode set, a click is expected to log a call that begins
            // "ScreenShot ".
            CPC.Customization.GlobalCPC.ScreenShortMode = (CPC.Customization.GlobalCPC.EScreenShotMode)1;
            clock._FormsMyControlHelper.CallClick2();
            Assert.Contains("ScreenShot ", AppStart.Calls);
        }

        class Sounds : UIC.PlatformDepended.IUiSounds
        {
            public int Clicks;
            /// <summary>
            /// Counts clicks, so the test can check that each focus move out of the box plays one.
            /// </summary>
            public override void PlayClick() { Clicks++; }
            public override void PlayError() { }
        }

        [Fact]
        public void Search_box_keys_and_text_go_to_the_search()
        {
            var sounds = new Sounds();
            var searches = new List<string>();
            Show();
            // Set after `Show`, so start-up does not replace the counting sounds.
            UiSounds = sounds;
            var tv = new StackLayout();
            // Hangs the top panel's root under the window's OSD parent panel, so window key
            // dispatch and focus reach the box.
            tv.Children.Add(_Top.Root2);
            AppStart.Window.FtvPanelsLayout._OsdParentPanel.Content = tv;
            var bar = (Grid)_Top.Content;
            bar.Layout(new Rectangle(0, 0, 1280, 60));
            var entry = Find<NativeEntry>(_Top);
            var search = All(bar).OfType<ImageButtonView>().Single(b => ImageOf(b) == "toolbar_search");
            var lockButton = All(bar).OfType<ImageButtonView>().Single(b => ImageOf(b) == "toolbar_unlock");
            // Explicit boxes put search, box and lock left to right; the focus moves below are
            // expected to follow that order.
            search.Layout(new Rectangle(450, 0, 40, 40));
            entry.Layout(new Rectangle(500, 0, 100, 40));
            lockButton.Layout(new Rectangle(650, 0, 40, 40));
            var focus = AppStart.Window.FocusManager;
            bool Press(MyKeycode k) => AppStart.Window.DispatchKeyEvent(new UICKeyEventArgs(k, 0, true));
            // A static event; the `finally` block unsubscribes it, so other tests never add to
            // this list.
            global::UIC.Helpers.SearchEpgPanelHelper.Search += searches.Add;
            try
            {
                // Outside the search mode the box takes no key.
                Assert.False(entry._FormsMyControlHelper.CallKeyPress(new UICKeyEventArgs(MyKeycode.ENTER, 0, true)));
                Assert.False(entry._FormsMyControlHelper.CallKeyPress(new UICKeyEventArgs(MyKeycode.MENU, 0, true)));
                Assert.Empty(searches);

                search._FormsMyControlHelper.CallClick2();
                Assert.Same(entry, focus.CurrentFocusRO);
                entry.Text = "news";
                entry.CursorPosition = 4;
                // With the cursor at the end of "news", RIGHT leaves the box for the lock; at
                // position 0, LEFT leaves it for the search button.
                Press(MyKeycode.DPAD_RIGHT);
                Assert.Same(lockButton, focus.CurrentFocusRO);
                focus.DoRequestFocus(entry);
                entry.CursorPosition = 0;
                Press(MyKeycode.DPAD_LEFT);
                Assert.Same(search, focus.CurrentFocusRO);
                Assert.Equal(2, sounds.Clicks);

                // ENTER, the three editor actions and MENU each submit the text. The first five
                // searches are expected to be "news" and the last empty, and the read-only message
                // is never searched.
                focus.DoRequestFocus(entry);
                Press(MyKeycode.ENTER);
                foreach (var act in new[] { EImeAction.Done, EImeAction.Next, EImeAction.Search })
                    entry.OnEditAction(act, true);
                entry.IsReadOnly = true;
                entry.Text = "a message";
                Press(MyKeycode.MENU);
                Assert.Equal(new[] { "news", "news", "news", "news", "news" }, searches.Take(5));
                Assert.Equal("", searches.Last());
                Assert.DoesNotContain("a message", searches);
                // After the searches the box is hidden; the search button shows it again and BACK
                // hides it.
                Assert.False(((View)entry.Parent).IsVisible);
                search._FormsMyControlHelper.CallClick2();
                Assert.True(((View)entry.Parent).IsVisible);
                Press(MyKeycode.BACK);
                Assert.False(((View)entry.Parent).IsVisible);
            }
            finally
            {
                global::UIC.Helpers.SearchEpgPanelHelper.Search -= searches.Add;
            }
        }

        [Fact]
        public void Volume_keys_are_the_left_menus_while_it_is_open()
        {
            Audio._m.OnStart(50, false, 5);
            Show();
            // Opens the channel list as the left menu while the video panel mode is left unset.
            AppStart.Window.IUIMainApi_SwitchMode(ELeftPanelMode.ChannelListMode, EVideoPanelMode.Unknown);
            Assert.Equal(ELeftPanelMode.ChannelListMode, AppStart.Window.IUIMainApi_GetMenuMode());
            // With the menu open, DPAD_RIGHT is not handled by the OSD and the volume stays at 50.
            Assert.False(Key(MyKeycode.DPAD_RIGHT));
            Assert.Equal(50, Audio._m.Volume100);
        }
    }
}
