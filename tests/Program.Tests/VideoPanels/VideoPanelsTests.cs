/*
 * Exercises the video area's panels inside the main window built by AppStart. The tests switch the
 * video panel mode through the window, set channels through Main, and send simple commands and
 * keys, then look into the host's view tree with Tree. Some tests build views directly, such as
 * the equalizer panel and the scanner views, or replace the engine API, to check layout numbers,
 * swipes, seeks and list grouping. Several statics are shared across tests: colors, volumes,
 * scheduler tasks, brightness and the remote flag. Their values are captured when each instance is
 * built and restored in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CPC.Scheduler;
using JalneRia;
using PriroRel.FtvAppWindows;
using PriroRel.MainForm;
using PriroRel.MyViews;
using PriroRel.PopupDialogs;
using PriroRel.UIElements;
using PriroRel.UIElements.Scaner;
using PriroRel.UIScheduler;
using PriroRel.VideoPanels;
using PriroRel.VideoPanels.Equalizer;
using PriroRel.VideoPanels.SwipeActions;
using Program.Tests.Start;
using UIC;
using UIC.AppWindows;
using UIC.Actions;
using UIC.Helpers;
using UIC.Managers;
using Xamarin.Forms;
using Xunit;

namespace Program.Tests.VideoPanels
{
    // The video area's panels (TV, radio, equalizer, teletext, scheduler) in the main window as the start builds it,
    // its swipes and the scanner's views.
    public class VideoPanelsTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so these values are captured before that test
        /// changes them.
        /// </summary>
        readonly Color _SecondColor = MyColors.SecondColor, _ScannerMark2 = MyColors.ScannerMark2;
        readonly int _Volume = CPC.Engines.Audio._m.Volume100, _OptionsVolume = CPC.Engines.Settings.CpcEnginesOptions.Volume100;

        public void Dispose()
        {
            // The scanner test never starts a window, hence the null check.
            AppStart.Window?.IUIMainApi_SwitchMode(ELeftPanelMode.Unknown, EVideoPanelMode.NoContent);
            foreach (var item in CPCScheduler._m.GetList())
                CPCScheduler._m.Remove(item);
            InputTypeManager.bRcPressent = false;
            // The swipe test moves the brightness, so it is set back to the default.
            VideoColorsController.GetBrightnessColorParameter().SetValue(VideoColorsController.DefaultValue);
            AppStart.Reset();
            CPC.Engines.Audio._m.Volume100 = _Volume;
            CPC.Engines.Settings.CpcEnginesOptions.Volume100 = _OptionsVolume;
            MyColors.SecondColor = _SecondColor;
            MyColors.ScannerMark2 = _ScannerMark2;
        }

        // The main window of the given first size; keep-screen-on is the Win32 API's, so the panels go without it.
        static AppWindowForms Start(double width = 1280, double height = 720)
        {
            AppStart.Start(width, height);
            UIC.PlatformDepended.API.DisplayPlatformApi = null;
            return AppStart.Window;
        }

        /// <summary>
        /// Returns the panel the manager holds after the switch; for NoContent that is null.
        /// </summary>
        static BaseVideoPanel Switch(AppWindowForms w, EVideoPanelMode mode)
        {
            w.IUIMainApi_SwitchMode(ELeftPanelMode.Unknown, mode);
            return ((VideoPanelManagerForms)w.VideoPanelManager).VideoPanel;
        }

        /// <summary>
        /// Walks Layout&lt;View&gt; children and a ContentView's non-null Content, depth first,
        /// over a snapshot of the children; TickTests uses it as well.
        /// </summary>
        internal static IEnumerable<Element> Tree(Element e)
        {
            yield return e;
            var kids = e is Layout<View> l ? l.Children : e is ContentView c && c.Content != null ? new[] { c.Content } : new View[0];
            foreach (var k in kids.ToList())
                foreach (var d in Tree(k))
                    yield return d;
        }

        /// <summary>
        /// Sends one mouse touch with id 1, in contact, at x 20 and the given y, through the
        /// controller interface, as the SkiaSharp renderer would.
        /// </summary>
        static void Touch(SkiaSharp.Views.Forms.SKCanvasView view, SkiaSharp.Views.Forms.SKTouchAction action, float y)
        {
            ((SkiaSharp.Views.Forms.ISKCanvasViewController)view).OnTouch(new SkiaSharp.Views.Forms.SKTouchEventArgs(1, action,
                SkiaSharp.Views.Forms.SKMouseButton.Left, SkiaSharp.Views.Forms.SKTouchDeviceType.Mouse, new SkiaSharp.SKPoint(20, y), true));
        }

        static UICKeyEventArgs Key(MyKeycode key) => new UICKeyEventArgs(key, 0, true);

        /// <summary>
        /// Reads the private static event; null means it has no subscribers, which shows whether
        /// the scheduler panel is listening.
        /// </summary>
        static Delegate SchedulerListeners() =>
            (Delegate)typeof(SchedulerProcessor).GetField("OnUpdateSchedulerList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);

        [Fact]
        public void Switching_the_mode_replaces_the_panel_in_the_host_and_Unknown_keeps_it()
        {
            var w = Start();
            var host = w.FtvPanelsLayout._OsdParentPanel;

            var scheduler = Switch(w, EVideoPanelMode.SchedulerTaskListPanel);
            var view = host.Content;
            Assert.IsType<SchedulerTaskListPanel>(scheduler);
            Assert.NotNull(view);
            // The scheduler panel subscribes to list updates while it is shown.
            Assert.NotNull(SchedulerListeners());

            // Unknown keeps the panel instance, its view and the recorded mode.
            Assert.Same(scheduler, Switch(w, EVideoPanelMode.Unknown));
            Assert.Same(view, host.Content);
            Assert.Equal(EVideoPanelMode.SchedulerTaskListPanel, w.VideoPanelManager.VideoPanelMode);

            Assert.IsType<RadioContentPanel>(Switch(w, EVideoPanelMode.RadioTopContentPanel));
            // Leaving the scheduler panel removes its subscription.
            Assert.Null(SchedulerListeners());
            Assert.IsType<global::PriroRel.DefaultFrameworkGrid>(host.Content);
            Assert.Single(host.Root2.Children.OfType<StackLayout>().Single().Children);

            // NoContent leaves no panel and an empty host.
            Assert.Null(Switch(w, EVideoPanelMode.NoContent));
            Assert.Null(host.Content);
            Assert.Equal(EVideoPanelMode.NoContent, w.VideoPanelManager.VideoPanelMode);
        }

        static BaseTypes.Channel Channel(int n, string caption, BaseTypes.EChannelType type) =>
            new BaseTypes.Channel { m_ID = new BaseTypes.ChannelID(default(BaseTypes.DeviceID), n), m_Caption = caption, m_RawParams = "freq=" + n, ChannelType = type };

        // The video area follows the playback: the TV panel from the start, kept for TV channels; the radio panel for a radio channel.
        [Fact]
        public void Video_area_shows_the_tv_panel_from_the_start_and_the_radio_panel_for_a_radio_channel()
        {
            var w = Start();
            var panels = (VideoPanelManagerForms)w.VideoPanelManager;
            var tv = Assert.IsType<TvContentPanel>(panels.VideoPanel);

            CPC.Engines.Main.SetChannel(Channel(1, "News 24", BaseTypes.EChannelType.TV), BaseEngine.GraphID.Current());
            // Another TV channel keeps the same panel instance.
            Assert.Same(tv, panels.VideoPanel);
            Assert.Contains(Tree(w.FtvPanelsLayout._OsdParentPanel.Content).OfType<Label>(), l => l.Text == "News 24" && l.IsVisible);
            CPC.Engines.Main.SetChannel(Channel(2, "Sport", BaseTypes.EChannelType.TV), BaseEngine.GraphID.Current());
            Assert.Same(tv, panels.VideoPanel);

            CPC.Engines.Main.SetChannel(Channel(3, "Jazz FM", BaseTypes.EChannelType.TYPE_RADIO), BaseEngine.GraphID.Current());
            // A radio channel switches to the radio panel; the equalizer then adds 10 band views.
            Assert.IsType<RadioContentPanel>(panels.VideoPanel);
            Assert.Equal(EVideoPanelMode.RadioContentPanel, w.VideoPanelManager.VideoPanelMode);
            w.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.ShowEqualizer);
            Assert.Equal(10, Tree(w.FtvPanelsLayout._OsdParentPanel.Content).OfType<EqBandView>().Count());

            CPC.Engines.Main.SetChannel(Channel(1, "News 24", BaseTypes.EChannelType.TV), BaseEngine.GraphID.Current());
            Assert.IsType<TvContentPanel>(panels.VideoPanel);
            // Returning to TV builds a new TvContentPanel rather than reusing the first one.
            Assert.NotSame(tv, panels.VideoPanel);
        }

        [Fact]
        public void Tv_panel_holds_the_osd_panels_and_fades_the_digit_tooltip_in_and_out()
        {
            var w = Start();
            var tv = Switch(w, EVideoPanelMode.TvContentPanel);
            var root = (Grid)w.FtvPanelsLayout._OsdParentPanel.Content;
            // The three children: index 1 sits at the top with image buttons, and index 2 at the
            // bottom with a caption label.
            Assert.Equal(3, root.Children.Count);
            Assert.Equal(LayoutOptions.Start, root.Children[1].VerticalOptions);
            Assert.Equal(LayoutOptions.End, root.Children[2].VerticalOptions);
            Assert.NotEmpty(Tree(root.Children[1]).OfType<ImageButtonView>());
            Assert.NotEmpty(Tree(root.Children[2]).OfType<CaptionLabel>());

            // The first casting engine type adds a fourth child, a label; the second casting type
            // does not add another, and DirectShow removes it.
            CPC.Engines.Main.CreatePlaybackEngine(BaseEngine.GraphID.Current(), CPC.Engines.EPlaybackEngineType.ChromecastProgTV);
            Assert.Equal("Chromecast", ((Label)root.Children[3]).Text);
            CPC.Engines.Main.CreatePlaybackEngine(BaseEngine.GraphID.Current(), CPC.Engines.EPlaybackEngineType.ChromecastVVOne);
            Assert.Equal(4, root.Children.Count);
            CPC.Engines.Main.CreatePlaybackEngine(BaseEngine.GraphID.Current(), CPC.Engines.EPlaybackEngineType.DirectShow);
            Assert.Equal(3, root.Children.Count);

            // Hiding with no tooltip shown is still handled and leaves the children as they were.
            Assert.True(tv.SendSimpleCommand(EUICSimpleCommands.HideRcNumberToolTip));
            Assert.Equal(3, root.Children.Count);

            w.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.ShowRcNumberToolTip);
            // The digit tooltip is added as the fourth child, fully opaque and spanning three
            // rows.
            var tip = root.Children[3];
            Assert.Equal(1, tip.Opacity);
            Assert.Equal(3, Grid.GetRowSpan(tip));
            var digits = Tree(tip).OfType<Grid>().Single(g => g.Children.Count == 10).Children;
            // In the ten-cell digit grid, child 5 sits at column 2, row 1, and child 9 at column
            // 1, row 3, with the label "9".
            Assert.Equal(new[] { 2, 1 }, new[] { Grid.GetColumn(digits[5]), Grid.GetRow(digits[5]) });
            Assert.Equal(new[] { 1, 3 }, new[] { Grid.GetColumn(digits[9]), Grid.GetRow(digits[9]) });
            Assert.Equal("9", Tree(digits[9]).OfType<Label>().First().Text);
            // A second Show does not add another tooltip.
            w.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.ShowRcNumberToolTip);
            Assert.Equal(4, root.Children.Count);

            w.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.HideRcNumberToolTip);
            // Hiding fades the tooltip to opacity 0 and removes it from the grid.
            Assert.Equal(0, tip.Opacity);
            Assert.Equal(3, root.Children.Count);

            w.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.ShowRcNumberToolTip);
            // Showing and then hiding the virtual keyboard removes the tooltip as well.
            UIC.PlatformDepended.API.VirtKeyboard.ShowKeyboard(null);
            UIC.PlatformDepended.API.VirtKeyboard.HideKeyboard(null);
            Assert.Equal(3, root.Children.Count);
        }

        [Fact]
        public void Portrait_radio_shares_its_height_between_spectrum_and_bands_and_back_closes_them()
        {
            // Portrait 480x800; row 1 of the radio grid holds the spectrum and band rows.
            var w = Start(480, 800);
            var radio = Switch(w, EVideoPanelMode.RadioContentPanel);
            var root = (Grid)w.FtvPanelsLayout._OsdParentPanel.Content;
            var eq = (Grid)root.Children.Single(v => v is Grid && Grid.GetRow(v) == 1);
            Func<string> rows = () => eq.RowDefinitions[0].Height.Value + "/" + eq.RowDefinitions[1].Height.Value;

            w.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.ToggleSpectr);
            // The spectrum alone takes both rows' 300; with the equalizer, the two share it as
            // 150/150.
            Assert.Equal("300/0", rows());
            Assert.True(Options.bRadioPortretSpectrumVisible);
            w.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.ShowEqualizer);
            Assert.Equal("150/150", rows());
            Assert.True(Options.bShowRadioEqualizer);
            Assert.Equal(10, Tree(eq).OfType<EqBandView>().Count());

            // Children at y 0 (50 high), y 350 (60 high) and y 50 (300 high): the lowest bottom is
            // 350 + 60 = 410, which the host's height request takes.
            root.Children[0].Layout(new Rectangle(0, 0, 480, 50));
            root.Children[1].Layout(new Rectangle(0, 350, 480, 60));
            eq.Layout(new Rectangle(0, 50, 480, 300));
            Assert.Equal(410, w.FtvPanelsLayout._OsdParentPanel.Root2.HeightRequest);

            // The first BACK closes the bands (300/0), the second closes the spectrum (0/0), and
            // the third has nothing left to close.
            Assert.True(radio.OnBackPressed(EBackType.UIC_Back, true));
            Assert.Equal("300/0", rows());
            Assert.False(Options.bShowRadioEqualizer);
            Assert.True(radio.OnBackPressed(EBackType.UIC_Back, true));
            Assert.Equal("0/0", rows());
            Assert.False(radio.OnBackPressed(EBackType.UIC_Back, true));
        }

        [Fact]
        public void Equalizer_over_the_video_takes_band_keys_and_drags_and_a_preset_from_its_list()
        {
            var w = Start();
            InputTypeManager.bRcPressent = true;
            Switch(w, EVideoPanelMode.Video);
            // The panel is built directly over the video in OSD layout; AfterCreate runs after
            // CreateView4.
            var panel = new EqualizerPanel(w, EqualizerPanel.EEqLayoutMode.OsdVideo);
            var view = panel.CreateView4(0.6);
            panel.AfterCreate();
            var bands = Tree(view).OfType<EqBandView>().ToList();
            var presetText = Tree(view).OfType<CaptionLabel>().Single();
            bool possible;
            var engineEq = CPC.Engines.Main.GetEqualizer(false, out possible);
            Assert.Equal(10, bands.Count);

            // One UP on band 0 gives 1, switches the preset text to the user preset, and reaches
            // the engine's band 0.
            bands[0].IMyFocusable_OnMyKeyCode(Key(MyKeycode.DPAD_UP));
            Assert.Equal(1, Options.UserPresetValues[0]);
            Assert.Equal(CPC.Loc.g.GetString("Eq_UserPreset"), presetText.Text);
            short min, max;
            Assert.Equal(1, engineEq.GetBandsValues(out min, out max)[0]);
            // Starting from 1, 21 more UPs would give 22; the value stops at 20, and a DOWN gives
            // 19.
            for (int i = 0; i < 21; i++)
                bands[0].IMyFocusable_OnMyKeyCode(Key(MyKeycode.DPAD_UP));
            Assert.Equal(20, Options.UserPresetValues[0]);
            bands[0].IMyFocusable_OnMyKeyCode(Key(MyKeycode.DPAD_DOWN));
            Assert.Equal(19, Options.UserPresetValues[0]);

            // Band 1 is 200 high; dragging it to y 30 and releasing sets its value between 10 and
            // 19, and the engine gets the same value.
            bands[1].Layout(new Rectangle(0, 0, 40, 200));
            Touch(bands[1], SkiaSharp.Views.Forms.SKTouchAction.Moved, 30);
            Touch(bands[1], SkiaSharp.Views.Forms.SKTouchAction.Released, 30);
            Assert.InRange(Options.UserPresetValues[1], 10, 19);
            Assert.Equal(Options.UserPresetValues[1], engineEq.GetBandsValues(out min, out max)[1]);

            presetText._FormsMyControlHelper.CallClick2();
            var list = PopupDialogsManager.IsAnyDialogOpened();
            var items = Tree(list).OfType<TextButtonView>().ToList();
            // Item 1, the current user preset, carries the "• " mark; clicking item 0 turns the
            // equalizer off: preset 0, the engine's equalizer off, band 0 at 0, and the off text.
            Assert.Equal("• " + CPC.Loc.g.GetString("Eq_UserPreset"), items[1].Text);
            items[0]._FormsMyControlHelper.CallClick2();
            Assert.Equal(0, Options.EqualizerPreset);
            Assert.True(engineEq.IsEqualizerNone());
            Assert.Equal(0, engineEq.GetBandsValues(out min, out max)[0]);
            Assert.Equal(CPC.Loc.g.GetString("equalizer_off"), presetText.Text);
            panel.OnDestroy();

            // The radio layout over the video alone: its buttons below the spectrum's and the bands' rows.
            var radio = new EqualizerPanel(w, EqualizerPanel.EEqLayoutMode.LandscapeRadio);
            var radioView = (Grid)radio.CreateView4(0.6);
            // In the landscape radio layout, the buttons' stack is in row 2.
            Assert.Equal(2, Grid.GetRow(radioView.Children.OfType<StackLayout>().Single()));
            radio.OnDestroy();
        }

        // The WPF renderer's part the panel uses: its renderer base, and the redraws asked for.
        class TeletextRenderer : TeletextView.INativeTeletextRenderer
        {
            public UIC.Teletext.TeletextRenderBase Base;
            public int Invalidated;
            public void MyInvalidate() { Invalidated++; }
            public UIC.Teletext.TeletextRenderBase GetBaseRender() { return Base; }
        }

        [Fact]
        public void Teletext_click_on_a_page_number_selects_that_page()
        {
            var w = Start();
            Switch(w, EVideoPanelMode.TeleText);
            var view = (Grid)w.FtvPanelsLayout._OsdParentPanel.Content;
            var teletext = Tree(view).OfType<TeletextView>().Single();
            // The renderer's base wraps the view's teletext API; a layout followed by a resize
            // asks for one redraw, with page 100 shown.
            var renderer = new TeletextRenderer { Base = new UIC.Teletext.TeletextRenderBase(teletext.API) };
            teletext.Renderer = renderer;
            view.Layout(new Rectangle(0, 0, 400, 500));
            view.Layout(new Rectangle(0, 0, 400, 600));
            Assert.Equal(1, renderer.Invalidated);
            Assert.Equal(100, renderer.Base.m_CurrentPageNumber);

            var b = renderer.Base;
            // Cells of 10x20 dp with no borders: the click (65, 45) falls on column 6, row 2,
            // inside "123" at columns 5 to 7, and gives 123; (85, 45) falls on the blank column 8
            // and gives 0.
            b.CharWidthDp = 10;
            b.CharHeightDp = 20;
            b.LeftBorderDp = 0;
            b.TopBorderDp = 0;
            for (int c = 0; c < UIC.Teletext.TeletextRenderBase.Columns; c++)
                b.m_TextCopyOfPage[2, c] = ' ';
            b.m_TextCopyOfPage[2, 5] = '1';
            b.m_TextCopyOfPage[2, 6] = '2';
            b.m_TextCopyOfPage[2, 7] = '3';
            Assert.Equal(0, b.GetNumberByClick(85, 45));
            int number = b.GetNumberByClick(65, 45);
            Assert.Equal(123, number);

            b.m_LastPage = "old";
            // Selecting the page sets page 123 and subpage 0, clears the last page and asks for
            // one more redraw.
            teletext.OnSelectPageByTouch(number);
            Assert.Equal(123, b.m_CurrentPageNumber);
            Assert.Equal(0, b.m_CurrentSubPageNumber);
            Assert.Null(b.m_LastPage);
            Assert.Equal(2, renderer.Invalidated);
        }

        [Fact]
        public void Vertical_swipes_set_volume_zoom_and_brightness_and_a_cancel_restores_them()
        {
            var w = Start(800, 800);
            Switch(w, EVideoPanelMode.TvContentPanel);
            var osd = (global::PriroRel.OSD.OSDManagerForms)w.OSD;
            // The volume starts at 50, with its OSD shown and a playback panel created for the
            // swipes to act on.
            UIC.Actions.Items.VolumeDown.SetVolume(50);
            osd.ShowVolume();
            var video = w.CreatePlaybackPanel(false);
            video.Create(BaseEngine.GraphID.Current(), 0);

            var volume = new VolumeSwipe(0, 400, true);
            // The swipe starts at y 400: moving up 100 gives 50 + 25 = 75, and moving up 300 would
            // give 125 but stops at 100. Cancel restores 50.
            volume.OnMove(0, 300);
            Assert.Equal(75, CPC.Engines.Audio._m.Volume100);
            volume.OnMove(0, 100);
            Assert.Equal(100, CPC.Engines.Audio._m.Volume100);
            volume.OnCancel();
            Assert.Equal(50, CPC.Engines.Audio._m.Volume100);
            Assert.NotNull(osd.InfoButtonPanelOrNull);

            var zoom = new ZoomSwipe(0, 400, true);
            // Zoom from 100: up 100 gives 125, and up 400 stops at ZoomMax; cancel restores 100.
            zoom.OnMove(0, 300);
            Assert.Equal(125, UIC.Actions.Items.ZoomIn.GetZoom());
            zoom.OnMove(0, 0);
            Assert.Equal(UIC.Actions.Items.ZoomIn.ZoomMax, UIC.Actions.Items.ZoomIn.GetZoom());
            zoom.OnCancel();
            Assert.Equal(100, UIC.Actions.Items.ZoomIn.GetZoom());

            var brightness = VideoColorsController.GetBrightnessColorParameter();
            var swipe = new BrightnessSwipe(0, 400, true);
            // Brightness from 50: up 100 gives 75, and cancel restores 50.
            swipe.OnMove(0, 300);
            Assert.Equal(75, brightness.GetValue());
            swipe.OnCancel();
            Assert.Equal(50, brightness.GetValue());
            video.Destroy();
        }

        // The engine with a time-shift window of 1000 s, viewed at its middle; it keeps the seeks asked.
        class TimeshiftEngine : global::EngineWrapper.ProgEngine.DirectEngineAPI
        {
            public static readonly DateTime Begin = new DateTime(2026, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            public readonly List<int> Seeks = new List<int>();

            public TimeshiftEngine() : base(CPC.Engines.DirectEngineApiBackApi.Owner, "", 0) { }

            public override BaseEngine.TimeShiftStatus GetTimeShiftState() => new BaseEngine.TimeShiftStatus
            {
                m_UtcBeginTime = Begin, m_UtcEndTime = Begin.AddSeconds(1000), m_UtcViewTime = Begin.AddSeconds(500)
            };

            public override bool EnAPI_Graph_ChangePosition(BaseEngine.GraphID graphID, int seconds, bool isOffset, int generation)
            {
                Seeks.Add(seconds);
                return true;
            }
        }

        [Fact]
        public void Timeshift_swipe_moves_by_its_share_of_the_width_from_the_touch_down_and_seeks_at_the_end()
        {
            var w = Start(800, 800);
            var engine = new TimeshiftEngine();
            // The default engine platform API now goes through this engine.
            CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi = new CPC.Engines.ProgEngine.EnginePlatformApiCPCImp(engine);

            var swipe = new TimeshiftSwipe(400, 300, false);
            // Touch-down at x 400 on an 800-wide window: 40 px is 5% of the width, and 5% of 1000
            // s is 50 s, so the view time becomes 550 s.
            swipe.OnMove(440, 300);
            Assert.Equal(TimeshiftEngine.Begin.AddSeconds(550), w.OSD.TimeShiftTimeWindow.GetTimes().UtcCurrentTime);
            // Finishing the swipe seeks once to 550 and ends the tracking mode.
            swipe.OnFinish();
            Assert.Equal(new[] { 550 }, engine.Seeks);
            Assert.False(w.OSD.TimeShiftTimeWindow.IsTrakingMode);
        }

        /// <summary>
        /// Builds a task starting at half past the given local hour on the given day, with that
        /// duration and last result.
        /// </summary>
        static SchedulerItem Task(EType type, int day, int hour, int minutes, int result) => new SchedulerItem
        {
            m_Type = type, m_LastExecuteResult = result, m_Duration = TimeSpan.FromMinutes(minutes),
            m_UtcStartTime = new DateTime(2026, 3, day, hour, 30, 0, DateTimeKind.Local).ToUniversalTime(),
        };

        [Fact]
        public void Scheduler_list_groups_the_tasks_by_day_and_a_tap_opens_the_task()
        {
            var w = Start();
            // Two tasks are added before the panel is shown; the third, added after the layout,
            // reaches the list through the scheduler's update event.
            CPCScheduler._m.Add(Task(EType.Reminder, 11, 8, 10, 0));
            CPCScheduler._m.Add(Task(EType.Record, 10, 20, 90, 0));
            var panel = Switch(w, EVideoPanelMode.SchedulerTaskListPanel);
            var view = w.FtvPanelsLayout._OsdParentPanel.Content;
            var list = Tree(view).OfType<MyListView>().Single();
            view.Layout(new Rectangle(0, 0, 600, 400));

            CPCScheduler._m.Add(Task(EType.LocalFile, 10, 22, 45, -1));
            var days = ((List<object>)list.ItemsSource).Cast<global::PriroRel.MyViews.UIEpg.BaseDaysGroupedListView.EpgEventDayModel>().ToList();
            // The days are ordered 10 then 11; on day 10, the record task and the local-file task
            // with result -1 show with the error suffix, and both captions are "Unknown".
            Assert.Equal(new[] { 10, 11 }, days.Select(d => d.Day.Day));
            var tasks = days[0].Cast<SchedulerListView.SchedulerItemModel>().ToList();
            string unknown = CPC.Loc.g.GetString("Unknown");
            Assert.Equal(new[] { "20:30:00 1:30:00 " + unknown, "22:30:00 0:45:00 " + unknown + " - " + CPC.Loc.g.GetString("Task execution error") },
                tasks.Select(t => t.Time + " " + t.Duration + " " + t.Caption));

            // Tapping the local-file task opens the local scheduler edit dialog.
            list.RaiseItemClick(tasks[1], UIC.Epg.EpgListModel.EClickSource.CLICK);
            var dialog = (PopupBaseUIElementsDlg)PopupDialogsManager.IsAnyDialogOpened();
            Assert.Equal(UIC.PopupDialogs.EUIElementsDialogID.SchedulerEdit_Local, dialog.DialogID);
            dialog.Close();

            foreach (var item in CPCScheduler._m.GetList())
                CPCScheduler._m.Remove(item);
            // An empty scheduler leaves a single "No tasks" item.
            var empty = (MyListView.EmptyListItemModel)((IEnumerable<object>)list.ItemsSource).Single();
            Assert.Equal(CPC.Loc.g.GetString("No tasks"), empty.Caption);

            // The handler is kept before switching away; calling it afterwards still refreshes the
            // list, which then holds one entry.
            var update = (EventHandler)SchedulerListeners();
            Switch(w, EVideoPanelMode.NoContent);
            CPCScheduler._m.Add(Task(EType.Record, 12, 9, 60, 0));
            update(null, EventArgs.Empty);
            Assert.Single((IEnumerable<object>)list.ItemsSource);
        }

        [Fact]
        public void Radio_buttons_row_gets_the_channel_info_buttons_at_its_first_size()
        {
            // Bottom OSD buttons are set before the window is built; the window starts in portrait
            // 480x800.
            AppStart.Start(480, 800, () => CPC.Customization.GlobalUI.bOsdButtonsInBottom = true);
            var w = AppStart.Window;
            UIC.PlatformDepended.API.DisplayPlatformApi = null;
            Switch(w, EVideoPanelMode.RadioTopContentPanel);
            var buttons = w.FtvPanelsLayout._ButtonsPanelForRadio;
            w.OSD.IOSDPanelOwner_Close();
            buttons.RootLayout.Layout(new Rectangle(0, 0, 480, 60));
            // With the OSD closed, the radio's buttons row stays empty.
            Assert.Empty(buttons.ButtonsLayout.Children);

            // Once time shift is shown, a relayout gives a single visible button; clicking it
            // returns to the TV panel.
            w.OSD.ShowTimeshift(true);
            buttons.RootLayout.Layout(new Rectangle(0, 0, 400, 60));
            var unzap = (ImageButtonView)buttons.ButtonsLayout.Children.Single();
            Assert.True(unzap.IsVisible);
            unzap._FormsMyControlHelper.CallClick2();
            Assert.IsType<TvContentPanel>(((VideoPanelManagerForms)w.VideoPanelManager).VideoPanel);
        }

        [Fact]
        public void Scanner_level_shows_its_value_and_the_state_lights_its_marks()
        {
            // Known colors for the lit and unlit marks; Dispose restores the originals.
            MyColors.SecondColor = Color.Red;
            MyColors.ScannerMark2 = Color.Gray;
            var grid = new Grid();
            var place = new MyGridGroupVert(grid);
            var level = new ScanerSignalLevelModel();
            level.View = new ScanerSignalLevelView(place, level, "S");
            var state = new ScanerStateModel();
            state.View = new ScanerStateView(place, state, 2);
            // The level row is placed in grid child 0 and the state marks in child 1.
            var levelRow = (StackLayout)grid.Children[0];
            var marks = (StackLayout)grid.Children[1];

            // 73 shows as its text and indicator value, with 1 as LockedOrMinus, and the row
            // becomes visible.
            level.SetValue(73, 1, true);
            var indicator = (SimpleSignalIndicator)levelRow.Children[1];
            Assert.Equal("73", ((Label)levelRow.Children[2]).Text);
            Assert.Equal(73, indicator.Value100);
            Assert.Equal(1, indicator.LockedOrMinus);
            Assert.True(levelRow.IsVisible);

            // State 1 lights the first mark in red and leaves the second gray; state 0 turns the
            // first gray again.
            state.SetValue(1);
            Assert.Equal(Color.Red, marks.Children[0].BackgroundColor);
            Assert.Equal(Color.Gray, marks.Children[1].BackgroundColor);
            state.SetValue(0);
            Assert.Equal(Color.Gray, marks.Children[0].BackgroundColor);
        }
    }
}
