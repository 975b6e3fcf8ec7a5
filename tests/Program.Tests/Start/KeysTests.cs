/*
 * Drives the main window's key handling from end to end. Each test starts the program through
 * AppStart and sends key-down events through the window's DispatchKeyEvent by way of Press. It
 * then checks what the keys change: volume and mute, menu modes, the current channel, equalizer
 * options, and the focus manager's current focus. The tests share process-wide statics (AppStart's
 * window, Audio._m, ChannelList._m, InputTypeManager). xUnit builds a new instance for each test
 * and disposes it, so Dispose puts these statics back after every test. Press returns the dispatch
 * result, which the tests read as whether a key was handled.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BaseEngine;
using BaseTypes;
using ChList;
using CPC.Engines;
using PriroRel.MyViews;
using PriroRel.OSD;
using UIC;
using UIC.Actions;
using UIC.AppWindows;
using UIC.Helpers;
using Xamarin.Forms;
using Xunit;

namespace Program.Tests.Start
{
    // The window's keys through its dispatch (AppWindow.DispatchKeyEvent, as the WPF window hands them): the focused
    // view, the OSD, MENU and BACK to the left page or the video panel, the video panel's keys; the focus manager.
    public class KeysTests : System.IDisposable
    {
        /// <summary>
        /// Puts back every static the tests below change, so each test starts from the same state.
        /// </summary>
        public void Dispose()
        {
            AppStart.Reset();
            // Audio._m outlives a test, and the volume test leaves it at 50 and muted.
            Audio._m.Volume100 = 100;
            Audio._m.bMute = false;
            // The equalizer test sets this flag, and it decides whether showing the equalizer
            // gives a band the focus.
            UIC.Managers.InputTypeManager.bRcPressent = false;
            // A new list drops the channels loaded from the radio test's data folder.
            ChannelList._m = new ChannelList();
        }

        /// <summary>
        /// Builds a key-down event (the third argument true) with the same second argument each
        /// time, and returns whether the window's dispatch handled it.
        /// </summary>
        static bool Press(MyKeycode key) => AppStart.Window.DispatchKeyEvent(new UICKeyEventArgs(key, 0, true));

        /// <summary>
        /// Depth-first walk that yields the element and then its descendants through
        /// Layout.Children only, so a non-layout container's content is not entered. ToList
        /// snapshots the children before they are walked.
        /// </summary>
        static IEnumerable<Element> All(Element e)
        {
            yield return e;
            foreach (var c in (e is Layout l ? l.Children : Enumerable.Empty<Element>()).ToList())
                foreach (var d in All(c))
                    yield return d;
        }

        /// <summary>
        /// The OSD as the Forms manager, whose panels the asserts inspect.
        /// </summary>
        static OSDManagerForms Osd => (OSDManagerForms)AppStart.Window.OSD;

        /// <summary>
        /// For example, Channel(1, "News 24") gives ID number 1, raw params "freq=1" and the
        /// default TV type.
        /// </summary>
        static Channel Channel(int n, string caption, EChannelType type = EChannelType.TV) =>
            new Channel { m_ID = new ChannelID(default(DeviceID), n), m_Caption = caption, m_RawParams = "freq=" + n, ChannelType = type };

        [Fact]
        public void Right_left_and_enter_set_the_volume_in_its_osd_and_back_closes_it()
        {
            // The volume starts at 50, unmuted; the asserts below show that each RIGHT or LEFT
            // moves it by 5.
            Audio._m.OnStart(50, false, 5);
            AppStart.Start();
            Main.SetChannel(Channel(1, "News 24"), GraphID.Current());
            // Setting a channel opens the channel info, whose panel is the one that owns the arrow
            // keys here.
            Assert.NotNull(Osd.InfoButtonPanelOrNull);

            // A text box in focus (the toolbar's search box) keeps LEFT/RIGHT: the channel info's volume keys don't get them.
            var osd = All(AppStart.Window.FtvPanelsLayout._OsdParentPanel.Content).ToList();
            // Finds the toolbar's search button by its image file name and clicks it as its
            // renderer would, which focuses the search entry.
            osd.OfType<ImageButtonView>().Single(b => (b.Source as FileImageSource)?.File.Contains("toolbar_search") == true)._FormsMyControlHelper.CallClick2();
            Assert.Same(osd.OfType<NativeEntry>().Single(), AppStart.Window.FocusManager.CurrentFocusRO);
            Press(MyKeycode.DPAD_LEFT);
            Assert.Equal(50, Audio._m.Volume100);
            // Clearing the focus hands LEFT and RIGHT back to the channel info.
            AppStart.Window.FocusManager.DoRequestFocus(null);

            // The first RIGHT is handled: 50 becomes 55, and the info panel gives way to the
            // volume OSD, so InfoButtonPanelOrNull turns null.
            Assert.True(Press(MyKeycode.DPAD_RIGHT));
            Assert.Equal(55, Audio._m.Volume100);
            Assert.Null(Osd.InfoButtonPanelOrNull);
            // RIGHT, LEFT, LEFT: 55 → 60 → 55 → 50.
            Press(MyKeycode.DPAD_RIGHT);
            Press(MyKeycode.DPAD_LEFT);
            Press(MyKeycode.DPAD_LEFT);
            Assert.Equal(50, Audio._m.Volume100);
            // In the volume OSD, ENTER toggles the mute.
            Press(MyKeycode.ENTER);
            Assert.True(Audio._m.bMute);
            // BACK closes the volume OSD and is handled; a second BACK with nothing open is not
            // handled.
            Assert.True(Press(MyKeycode.BACK));
            Assert.True(Osd.IsNoneOrSubtitles);
            Assert.False(Press(MyKeycode.BACK));
        }

        [Fact]
        public void Menu_opens_the_channel_menu_then_the_channel_list_and_back_closes_the_page()
        {
            AppStart.Start();
            var w = AppStart.Window;
            // The first MENU opens the channel menu sub-mode; a second MENU switches the left
            // panel to the channel list.
            Assert.True(Press(MyKeycode.MENU));
            Assert.Equal(EMenuMode.ChannelMenu, w.IUIMainApi_GetMenuSubMode());
            Assert.True(Press(MyKeycode.MENU));
            Assert.Equal(ELeftPanelMode.ChannelListMode, w.IUIMainApi_GetMenuMode());

            // BACK closes the left page; with no page left, the next BACK returns false.
            Assert.True(Press(MyKeycode.BACK));
            Assert.True(LeftPanelMode.IsNone(w.IUIMainApi_GetMenuMode()));
            Assert.False(Press(MyKeycode.BACK));
        }

        [Fact]
        public void Radio_panel_down_plays_the_next_radio_channel_and_up_the_previous()
        {
            // A unique folder per run keeps this test's channel file apart from any other.
            string data = Path.Combine(Path.GetTempPath(), "progtv-keys-" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(data);
            // Tab-separated lines of number, caption, type and raw params: one TV channel and two
            // radio ones, so the radio list is Jazz FM then Rock FM.
            File.WriteAllText(Path.Combine(data, "channels.txt"), "1\tNews 24\ttv\tfreq=1\n2\tJazz FM\tradio\tfreq=2\n3\tRock FM\tradio\tfreq=3\n");
            AppStart.Start(beforeWindow: () => UIC.LifeCycle.AppParamsProcessor._m = new UIC.LifeCycle.AppParamsProcessor { ForceDataFolder = data });
            // The channels are already in ChannelList._m once the start returns, so the folder can
            // go at once.
            Directory.Delete(data, true);
            var radio = ChannelList._m.RadioRoot.Children.Select(n => (Channel)n.Channel).ToList();
            Main.SetChannel(radio[0], GraphID.Current());
            // With the OSD closed, the arrow keys reach the radio panel.
            AppStart.Window.OSD.IOSDPanelOwner_Close();

            // DOWN from Jazz FM moves to Rock FM, and UP moves back.
            Assert.True(Press(MyKeycode.DPAD_DOWN));
            Assert.Equal("Rock FM", CurrentChannelStore.UI_GetCurrent_Channel(GraphID.Current()).m_Caption);
            Assert.True(Press(MyKeycode.DPAD_UP));
            Assert.Equal("Jazz FM", CurrentChannelStore.UI_GetCurrent_Channel(GraphID.Current()).m_Caption);

            // BACK with no left page: the video panel's (the radio's equalizer bands close).
            AppStart.Window.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.ShowEqualizer);
            // ShowEqualizer opens the OSD too, so it is closed again; otherwise BACK would close
            // the OSD instead of the bands.
            AppStart.Window.OSD.IOSDPanelOwner_Close();
            Assert.True(Options.bShowRadioEqualizer);
            Assert.True(Press(MyKeycode.BACK));
            Assert.False(Options.bShowRadioEqualizer);
        }

        [Fact]
        public void Equalizer_band_takes_the_focus_and_up_down_change_it_and_back_closes_the_equalizer()
        {
            // With a remote present, showing the equalizer hands the focus to a band view.
            UIC.Managers.InputTypeManager.bRcPressent = true;
            AppStart.Start();
            var w = AppStart.Window;
            Main.SetChannel(Channel(1, "News 24"), GraphID.Current());
            w.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.ShowEqualizer);
            Assert.IsType<EqBandView>(w.FocusManager.CurrentFocusRO);

            // UP, UP, DOWN nets one step, leaving the first band's user preset value at 1.
            Assert.True(Press(MyKeycode.DPAD_UP));
            Press(MyKeycode.DPAD_UP);
            Press(MyKeycode.DPAD_DOWN);
            Assert.Equal(1, Options.UserPresetValues[0]);
            Assert.True(Press(MyKeycode.BACK));
            Assert.True(Osd.IsNoneOrSubtitles);
        }

        /// <summary>
        /// Records every focus callback's argument in order; the focus rect is zero because only
        /// the calls are checked.
        /// </summary>
        class NavRenderer : NativeChannelListView.INativeChannelListViewRenderer
        {
            public readonly List<bool> Calls = new List<bool>();
            public void INativeFocusAPI_OnFocusChanged(bool hasFocus) { Calls.Add(hasFocus); }
            public UICRect IMyFocusable_GetCurrentFocusRect() { return UICRect.Zero; }
        }

        [Fact]
        public void Native_lists_renderers_are_told_when_they_gain_and_lose_the_focus()
        {
            AppStart.Start();
            var focus = AppStart.Window.FocusManager;
            var channels = new NativeChannelListView(null) { NavRenderer = new NavRenderer() };
            var epg = new NativeEpgEventsListView(null, null) { NavRenderer = new NavRenderer() };

            // channels gains (true); epg gains while channels loses (false); channels gains again
            // (true) while epg loses (false).
            focus.DoRequestFocus(channels);
            focus.DoRequestFocus(epg);
            focus.DoRequestFocus(channels);
            Assert.Equal(new[] { true, false, true }, ((NavRenderer)channels.NavRenderer).Calls);
            Assert.Equal(new[] { true, false }, ((NavRenderer)epg.NavRenderer).Calls);
        }
    }
}
