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
        readonly Color _SecondColor = MyColors.SecondColor, _ScannerMark2 = MyColors.ScannerMark2;

        public void Dispose()
        {
            AppStart.Window?.IUIMainApi_SwitchMode(ELeftPanelMode.Unknown, EVideoPanelMode.NoContent);
            foreach (var item in CPCScheduler._m.GetList())
                CPCScheduler._m.Remove(item);
            InputTypeManager.bRcPressent = false;
            VideoColorsController.GetBrightnessColorParameter().SetValue(VideoColorsController.DefaultValue);
            AppStart.Reset();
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

        static BaseVideoPanel Switch(AppWindowForms w, EVideoPanelMode mode)
        {
            w.IUIMainApi_SwitchMode(ELeftPanelMode.Unknown, mode);
            return ((VideoPanelManagerForms)w.VideoPanelManager).VideoPanel;
        }

        static IEnumerable<Element> Tree(Element e)
        {
            yield return e;
            var kids = e is Layout<View> l ? l.Children : e is ContentView c && c.Content != null ? new[] { c.Content } : new View[0];
            foreach (var k in kids.ToList())
                foreach (var d in Tree(k))
                    yield return d;
        }

        static UICKeyEventArgs Key(MyKeycode key) => new UICKeyEventArgs(key, 0, true);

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
            Assert.NotNull(SchedulerListeners());

            Assert.Same(scheduler, Switch(w, EVideoPanelMode.Unknown));
            Assert.Same(view, host.Content);
            Assert.Equal(EVideoPanelMode.SchedulerTaskListPanel, w.VideoPanelManager.VideoPanelMode);

            Assert.IsType<RadioContentPanel>(Switch(w, EVideoPanelMode.RadioTopContentPanel));
            Assert.Null(SchedulerListeners());
            Assert.IsType<global::PriroRel.DefaultFrameworkGrid>(host.Content);
            Assert.Single(host.Root2.Children.OfType<StackLayout>().Single().Children);

            Assert.Null(Switch(w, EVideoPanelMode.NoContent));
            Assert.Null(host.Content);
            Assert.Equal(EVideoPanelMode.NoContent, w.VideoPanelManager.VideoPanelMode);
        }

        [Fact]
        public void Tv_panel_holds_the_osd_panels_and_fades_the_digit_tooltip_in_and_out()
        {
            var w = Start();
            var tv = Switch(w, EVideoPanelMode.TvContentPanel);
            var root = (Grid)w.FtvPanelsLayout._OsdParentPanel.Content;
            Assert.Equal(3, root.Children.Count);
            Assert.Equal(LayoutOptions.Start, root.Children[1].VerticalOptions);
            Assert.Equal(LayoutOptions.End, root.Children[2].VerticalOptions);
            Assert.NotEmpty(Tree(root.Children[1]).OfType<VolumeView>());
            Assert.NotEmpty(Tree(root.Children[2]).OfType<CaptionLabel>());

            CPC.Engines.Main.CreatePlaybackEngine(BaseEngine.GraphID.Current(), CPC.Engines.EPlaybackEngineType.ChromecastProgTV);
            Assert.Equal("Chromecast", ((Label)root.Children[3]).Text);
            CPC.Engines.Main.CreatePlaybackEngine(BaseEngine.GraphID.Current(), CPC.Engines.EPlaybackEngineType.DirectShow);
            Assert.Equal(3, root.Children.Count);

            Assert.True(tv.SendSimpleCommand(EUICSimpleCommands.HideRcNumberToolTip));
            Assert.Equal(3, root.Children.Count);

            w.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.ShowRcNumberToolTip);
            var tip = root.Children[3];
            Assert.Equal(1, tip.Opacity);
            Assert.Equal(3, Grid.GetRowSpan(tip));
            var digits = Tree(tip).OfType<Grid>().Single(g => g.Children.Count == 10).Children;
            Assert.Equal(new[] { 2, 1 }, new[] { Grid.GetColumn(digits[5]), Grid.GetRow(digits[5]) });
            Assert.Equal(new[] { 1, 3 }, new[] { Grid.GetColumn(digits[9]), Grid.GetRow(digits[9]) });
            Assert.Equal("9", Tree(digits[9]).OfType<Label>().First().Text);
            w.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.ShowRcNumberToolTip);
            Assert.Equal(4, root.Children.Count);

            w.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.HideRcNumberToolTip);
            Assert.Equal(0, tip.Opacity);
            Assert.Equal(3, root.Children.Count);

            w.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.ShowRcNumberToolTip);
            UIC.PlatformDepended.API.VirtKeyboard.ShowKeyboard(null);
            UIC.PlatformDepended.API.VirtKeyboard.HideKeyboard(null);
            Assert.Equal(3, root.Children.Count);
        }

        [Fact]
        public void Portrait_radio_shares_its_height_between_spectrum_and_bands_and_back_closes_them()
        {
            var w = Start(480, 800);
            var radio = Switch(w, EVideoPanelMode.RadioContentPanel);
            var root = (Grid)w.FtvPanelsLayout._OsdParentPanel.Content;
            var eq = (Grid)root.Children.Single(v => v is Grid && Grid.GetRow(v) == 1);
            Func<string> rows = () => eq.RowDefinitions[0].Height.Value + "/" + eq.RowDefinitions[1].Height.Value;

            w.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.ToggleSpectr);
            Assert.Equal("300/0", rows());
            Assert.True(Options.bRadioPortretSpectrumVisible);
            w.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.ShowEqualizer);
            Assert.Equal("150/150", rows());
            Assert.True(Options.bShowRadioEqualizer);
            Assert.Equal(10, Tree(eq).OfType<EqBandView>().Count());

            root.Children[0].Layout(new Rectangle(0, 0, 480, 50));
            root.Children[1].Layout(new Rectangle(0, 350, 480, 60));
            eq.Layout(new Rectangle(0, 50, 480, 300));
            Assert.Equal(410, w.FtvPanelsLayout._OsdParentPanel.Root2.HeightRequest);

            Assert.True(radio.OnBackPressed(EBackType.UIC_Back, true));
            Assert.Equal("300/0", rows());
            Assert.False(Options.bShowRadioEqualizer);
            Assert.True(radio.OnBackPressed(EBackType.UIC_Back, true));
            Assert.Equal("0/0", rows());
            Assert.False(radio.OnBackPressed(EBackType.UIC_Back, true));
        }

        [Fact]
        public void Scanner_level_shows_its_value_and_the_state_lights_its_marks()
        {
            MyColors.SecondColor = Color.Red;
            MyColors.ScannerMark2 = Color.Gray;
            var grid = new Grid();
            var place = new MyGridGroupVert(grid);
            var level = new ScanerSignalLevelModel();
            level.View = new ScanerSignalLevelView(place, level, "S");
            var state = new ScanerStateModel();
            state.View = new ScanerStateView(place, state, 2);
            var levelRow = (StackLayout)grid.Children[0];
            var marks = (StackLayout)grid.Children[1];

            level.SetValue(73, 1, true);
            var indicator = (SimpleSignalIndicator)levelRow.Children[1];
            Assert.Equal("73", ((Label)levelRow.Children[2]).Text);
            Assert.Equal(73, indicator.Value100);
            Assert.Equal(1, indicator.LockedOrMinus);
            Assert.True(levelRow.IsVisible);

            state.SetValue(1);
            Assert.Equal(Color.Red, marks.Children[0].BackgroundColor);
            Assert.Equal(Color.Gray, marks.Children[1].BackgroundColor);
            state.SetValue(0);
            Assert.Equal(Color.Gray, marks.Children[0].BackgroundColor);
        }
    }
}
