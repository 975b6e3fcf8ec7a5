/*
 * Checks the start sequence and the main window's wiring. AppStart.Start builds the window,
 * optionally running a hook before it. The tests then inspect the window, its layout and OSD, the
 * platform calls recorded in AppStart.Calls, dialogs opened through the platform dialog API, the
 * file system's folder choices, and the header's buttons. Helpers reach private fields through
 * AppStart.Field and click buttons through their helper's CallClick2, as renderers do. Dispose
 * resets AppStart after each test. Tests that change other statics put some of them back in
 * finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using BaseEngine;
using BaseTypes;
using CPC.Engines.ProgEngine;
using JalneRia;
using UIC;
using UIC.Actions;
using UIC.AppWindows;
using UIC.Helpers;
using Xamarin.Forms;
using Xunit;
using global::PriroRel.FtvAppWindows;
using global::PriroRel.MyViews;
using global::PriroRel.PopupDialogs;
using EBackgroundType = global::PriroRel.MyViews.NativeGradientBackground.EBackgroundType;

namespace Program.Tests.Start
{
    // The main window and the start (src/PriroRel/FtvAppWindows, PlatformDependedCode, src/Win32PlatformDependedCode,
    // WPFLoading), built by AppStart as the WPF start builds it.
    public class MainWindowTests : IDisposable
    {
        public void Dispose()
        {
            AppStart.Reset();
        }

        /// <summary>
        /// Fills the two-element array with the display width and height the engine library holds;
        /// the resize test reads them back after a layout.
        /// </summary>
        [DllImport("ProgDvbEngine")]
        static extern void StandIn_GetDisplaySize(int[] wh);

        /// <summary>
        /// Reads a private NativeGradientBackground field of owner by its name and returns its
        /// background type.
        /// </summary>
        static EBackgroundType Bg(object owner, string field)
        {
            return ((NativeGradientBackground)AppStart.Field(owner, field)).MyBackgroundType;
        }

        /// <summary>
        /// Counts exact matches in the recorded platform calls, so "SetTopmost False" does not
        /// match "SetTopmost True".
        /// </summary>
        static int Count(string call)
        {
            return AppStart.Calls.Count(c => c == call);
        }

        /// <summary>
        /// Walks Layout&lt;View&gt; children and a ScrollView's single content; every other view is
        /// treated as a leaf.
        /// </summary>
        static IEnumerable<View> All(View v)
        {
            yield return v;
            var children = v is Layout<View> l ? l.Children : v is ScrollView s ? new[] { s.Content } : new View[0];
            foreach (var c in children)
                foreach (var d in All(c))
                    yield return d;
        }

        // Clicks the button of the top popup with that text, as its renderer does.
        static void Click(string text)
        {
            // Single throws when no button, or more than one button, on the top popup has a text
            // ending in the given text, so that text must pick exactly one button; EndsWith also
            // lets a prefixed label match.
            var b = All(PopupDialogsManager.IsAnyDialogOpened()).OfType<TextButtonView>().Single(x => x.Text.EndsWith(text));
            b._FormsMyControlHelper.CallClick2();
        }

        /// <summary>
        /// Counts OnResize calls before passing them on, so the test can see how many resizes a
        /// layout causes.
        /// </summary>
        class CountingWindow : AppWindowForms
        {
            public int Resizes;
            public CountingWindow(AppWindowContentPage cp) : base(MultiAppWindow.EID.ID_MAIN, cp) { }
            public override void OnResize(double width, double height) { Resizes++; base.OnResize(width, height); }
        }

        /// <summary>
        /// Once set as AppWindowFormsFactory before the window exists, the start builds a
        /// CountingWindow as the main window.
        /// </summary>
        class CountingFactory : IAppWindowFormsFactory
        {
            public AppWindowForms CreateAppWindow(MultiAppWindow.EID id, AppWindowContentPage cp) { return new CountingWindow(cp); }
        }

        /// <summary>
        /// Counts ISkinUpdate_Update calls, to show that ApplySkinAndTheme reaches views placed in
        /// the root layout.
        /// </summary>
        class SkinnedView : ContentView, global::PriroRel.MyViews.ISkinUpdate
        {
            public int Updates;
            public void ISkinUpdate_Update() { Updates++; }
        }

        [Fact]
        public void Start_makes_the_main_window_before_its_first_size_and_starts_the_engine()
        {
            // The hook sets the phone format before the window exists; the later assert shows that
            // the start still ends with Desktop.
            var page = AppStart.Start(beforeWindow: () => DisplayState.DisplayFormat2 = EDisplayFormat.Phone);

            var wnd = Assert.IsType<AppWindowForms>(AppWindowsManager.MainWindow);
            Assert.Same(AppStart.Window, wnd);
            Assert.Equal(MultiAppWindow.EID.ID_MAIN, wnd.ID);
            Assert.Same(wnd.FtvPanelsLayout.MainRootLayout, page.Content);
            Assert.IsType<global::PriroRel.OSD.OSDManagerForms>(wnd.OSD);
            Assert.Equal(EDisplayFormat.Desktop, DisplayState.DisplayFormat2);
            // The start makes each of these platform calls exactly once.
            Assert.Equal(1, Count("SetTopmost False"));
            Assert.Equal(1, Count("OnMainFormInit"));
            bool changed;
            // A valid handle for a URL channel shows that the engine is running after the start.
            Assert.False(IEnginePlatformApi.g_EnginePlatformApi.EnAPI_SetChannel(GraphID.Current(), "http://tv/1", "", "", 0, ESetChildChannelMode.NormalUserInput, 0, 1, out changed).IsInvalid);

            // Mistake: a second loading keeps the life cycle the start made.
            var lifeCycle = UIC.LifeCycle.MainLifeCycle._m;
            new global::PriroRel.WPF.MainLifeCycle.WPFLoading();
            Assert.Same(lifeCycle, UIC.LifeCycle.MainLifeCycle._m);
        }

        [Fact]
        public void A_new_size_resizes_the_window_once_and_tells_the_engine()
        {
            // First size 800x600; the counter is reset so that only the layout below counts.
            var page = AppStart.Start(800, 600, () => AppWindowForms.AppWindowFormsFactory = new CountingFactory());
            var wnd = (CountingWindow)AppStart.Window;
            wnd.Resizes = 0;

            // A new size 1280x720 gives one resize, updates the window's dip sizes and passes the
            // same size to the engine.
            page.Layout(new Rectangle(0, 0, 1280, 720));
            Assert.Equal(1, wnd.Resizes);
            Assert.Equal(1280, wnd.DisplayState.ScreenWidthDip);
            Assert.Equal(720, wnd.DisplayState.ScreenHeightDip);
            var wh = new int[2];
            StandIn_GetDisplaySize(wh);
            Assert.Equal(new[] { 1280, 720 }, wh);

            // Laying out at the same size again gives no further resize.
            page.Layout(new Rectangle(0, 0, 1280, 720));
            Assert.Equal(1, wnd.Resizes);
        }

        [Fact]
        public void Skin_and_theme_reach_the_window_and_the_background_follows_the_video_mode()
        {
            AppStart.Start();
            var wnd = AppStart.Window;
            var plm = wnd.FtvPanelsLayout;
            var view = new SkinnedView();
            plm.RootLayout.Children.Add(view);
            int skinChanges = 0, fontSizes = 0;
            wnd.OnSkinChange += () => skinChanges++;
            Dimentions.OnUpdateFontSize += () => fontSizes++;
            Options.ColorScheme = Options.EColorScheme.Dark;
            Options.bHiContrastFocus = true;
            // The options are set before the call; clearing Calls makes Count see only what
            // ApplySkinAndTheme records.
            AppStart.Calls.Clear();

            AppWindowsManager._m.ApplySkinAndTheme();
            // With these options, the focused color takes this fixed value and the app background
            // becomes transparent.
            Assert.Equal(global::JalneRia.ColorConv.FromUint(4278190165), MyColors.FocusedColor);
            Assert.Equal(MyColors.Transparent, MyColors.AppBackgroundColor);
            Assert.Equal(1, Count("OnApplyTheme"));
            // The skinned view, the font-size event and the window's skin event each fire exactly
            // once.
            Assert.Equal(1, view.Updates);
            Assert.Equal(1, fontSizes);
            Assert.Equal(1, skinChanges);

            // In FullWithMenu, the left panel gets the left-only background and the main
            // background view gets none.
            wnd.BackgroudManager_OnChangeMode(EVideoPanelMode.FullWithMenu);
            Assert.Equal(EBackgroundType.LeftPanelOnlyLeft, Bg(plm._LeftPanel, "_Background"));
            Assert.Equal(EBackgroundType.None, Bg(plm, "_BackgroundView"));
            // The same background again (another mode, nothing playing): nothing is set again.
            plm._LeftPanel.SetBackgroundType(EBackgroundType.None, true);
            // With nothing playing, TvContentPanel leaves the left panel's background at None.
            wnd.BackgroudManager_OnChangeMode(EVideoPanelMode.TvContentPanel);
            Assert.Equal(EBackgroundType.None, Bg(plm._LeftPanel, "_Background"));

            // A URL channel starts TV playback; the same mode then paints the left menu and OSD
            // layout, and makes the main video panel's color transparent.
            CPC.Engines.Main.SetChannel(new Channel() { m_Url = "http://tv/1" }, GraphID.Current());
            Assert.True(UIC.MultiChannel.ProgTVMultiChannelManager._m.IsTvPlayback);
            wnd.BackgroudManager_OnChangeMode(EVideoPanelMode.TvContentPanel);
            Assert.Equal(EBackgroundType.LeftPanelOnlyLeft, Bg(plm._LeftMenuAndOsdLayoutManager, "_Background"));
            Assert.Equal(MyColors.Transparent, (Color)AppStart.Field(plm.VideoPanelsLayout, "_MainVideoPanelColor"));
        }

        [Fact]
        public void Back_closes_the_top_popup_and_right_moves_the_focus_to_the_right()
        {
            AppStart.Start();
            var wnd = AppStart.Window;
            var back = new UICKeyEventArgs(MyKeycode.BACK, 0, true);
            var right = new UICKeyEventArgs(MyKeycode.DPAD_RIGHT, 0, true);
            // A tooltip popup is open, so the first BACK closes it and is handled; the second
            // finds nothing to close.
            new PopupToolTipTextMessage(wnd).Show("Hello");

            Assert.True(wnd.DispatchKeyEvent(back));
            Assert.Null(PopupDialogsManager.IsAnyDialogOpened());
            Assert.False(wnd.DispatchKeyEvent(back));

            var a = new TextButtonView("a");
            var b = new TextButtonView("b");
            wnd.FtvPanelsLayout.RootLayout.Children.Add(a);
            wnd.FtvPanelsLayout.RootLayout.Children.Add(b);
            // b is 100 to the right of a at the same height, so RIGHT from a picks b; from b
            // nothing lies further right, so the dispatch returns false and the focus stays on b.
            a.Layout(new Rectangle(5000, 10, 50, 20));
            b.Layout(new Rectangle(5100, 10, 50, 20));
            wnd.FocusManager.DoRequestFocus(a);
            wnd.OSD.IOSDPanelOwner_Close(); // (the channel info's RIGHT is the volume's)

            Assert.True(wnd.DispatchKeyEvent(right));
            Assert.Same(b, wnd.FocusManager.CurrentFocusRO);
            Assert.False(wnd.DispatchKeyEvent(right));
            Assert.Same(b, wnd.FocusManager.CurrentFocusRO);
        }

        [Fact]
        public void Dialogs_answer_through_their_buttons()
        {
            AppStart.Start();
            var dialogs = UIC.PlatformDepended.API.PlatformDialogs;
            var got = new List<string>();

            // Clicking the custom button runs its own callback, not the OK one.
            dialogs.MessageBox_WithCustom("Exit", "Close?", () => got.Add("ok"), "Minimize", () => got.Add("minimize"));
            Click("Minimize");
            // Index 1 is preselected; clicking "German" reports its index, 2.
            dialogs.ShowCustomListDlg(new List<string> { "Off", "English", "German" }, 1, "Subtitles", i => got.Add("subtitles " + i));
            Click("German");
            string dir = Path.Combine(Path.GetTempPath(), "progtv-shots-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "shot.png"), "");
            // One file and one subfolder; the subfolder is removed later, before the dialog opens
            // it.
            Directory.CreateDirectory(Path.Combine(dir, "gone"));
            try
            {
                dialogs.CreateFileDlg(dir, "shot.png", (fname, stream, caption) => got.Add(Path.GetFileName(fname)));
                var folders = PopupDialogsManager.IsAnyDialogOpened();
                // The folder dialog takes one grid row.
                Assert.Equal(1, Grid.GetRowSpan(folders));
                // A folder gone before it is opened: its error is listed, ".." leads back.
                Directory.Delete(Path.Combine(dir, "gone"));
                Click("gone");
                Assert.Contains(All(folders).OfType<Label>(), l => l.Text.Contains("gone") && l.TextColor.Equals(MyColors.ErrorColor));
                Click("..");
                // After going back up, Select reports a name; the asserts show it starts with
                // "shot" but is not the existing file's name.
                Click("Select");
            }
            finally
            {
                Directory.Delete(dir, true);
            }
            Assert.Equal(new[] { "minimize", "subtitles 2" }, got.Take(2));
            Assert.NotEqual("shot.png", got[2]);
            Assert.StartsWith("shot", got[2]);

            CPC.PlatformDepended.Dialogs.ShowTooltipDialog("Saved");
            Assert.NotNull(PopupDialogsManager.IsAnyDialogOpened());
            // The tooltip dialog closes by itself within the 3.5 s wait.
            Thread.Sleep(3500);
            Assert.Null(PopupDialogsManager.IsAnyDialogOpened());
        }

        [Fact]
        public void Before_the_window_a_dialog_is_skipped_with_its_log_line_and_no_caption_is_set()
        {
            // WithUiLog runs the body with the path of the UI log file, which the asserts read.
            AppStart.WithUiLog(log =>
            {
                AppStart.Start(beforeWindow: () =>
                {
                    // Before the window exists, the dialog is not opened but is logged with its
                    // caption.
                    UIC.PlatformDepended.API.PlatformDialogs.PopupBaseUIElemetsDlg(UIC.PopupDialogs.EUIElementsDialogID.RecordProcessInfo, new UIC.PopupDialogs.DialogParams(null) { Caption = "Rec" });
                    Assert.Null(PopupDialogsManager.IsAnyDialogOpened());
                    // Before the window exists, the engine starts and a channel can be set without
                    // any caption call.
                    CPC.Engines.Main.StartProgEngine();
                    Assert.False(CPC.Engines.Main.SetChannel(new Channel() { m_Caption = "News", m_Url = "http://tv/1" }, GraphID.Current()).IsInvalid);
                });
                Assert.Contains("Error! Skip PopupBaseUIElemetsDlg without AppWindow Rec null", File.ReadAllLines(log));
                Assert.DoesNotContain(AppStart.Calls, c => c.StartsWith("SetAppCaption"));

                // With the window a user's channel gives the window's caption (PreInit ran twice: the same caption twice).
                CPC.Engines.Main.SetChannel(new Channel() { m_Caption = "Sport", m_Url = "http://tv/2" }, GraphID.Current());
                Assert.All(AppStart.Calls.Where(c => c.StartsWith("SetAppCaption")), c => Assert.Equal("SetAppCaption Sport ", c));
                Assert.NotEqual(0, Count("SetAppCaption Sport "));
            });
        }

        [Fact]
        public void Folders_come_from_the_data_folder_and_the_users_folders()
        {
            string data = Path.Combine(Path.GetTempPath(), "progtv-data-" + Guid.NewGuid().ToString("N"));
            try
            {
                // ForceDataFolder must be set before the window exists to become the default app
                // data folder.
                AppStart.Start(beforeWindow: () => UIC.LifeCycle.AppParamsProcessor._m = new UIC.LifeCycle.AppParamsProcessor() { ForceDataFolder = data });
                var fs = CPC.PlatformDepended.FileSystem;
                Assert.Equal(data, fs.GetDefaultAppDataFolder().GetPath());
                // With no Record folder under the data folder, records default to a subfolder of
                // the user's videos folder.
                Assert.Equal(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyVideos), "ProgTV"), fs.GetDefaultFolder(CPC.PlatformDepended.IFileSystem.EFolderType.Record));
                Directory.CreateDirectory(Path.Combine(data, "Record"));
                File.WriteAllText(Path.Combine(data, "Record", "old.ts"), "");
                // Once data\Record exists, a new Win32FileSystem chooses it.
                Assert.Equal(Path.Combine(data, "Record"), new global::ProgDVBPlatformDependedCode.Win32FileSystem().GetDefaultFolder(CPC.PlatformDepended.IFileSystem.EFolderType.Record));

                // Slip: the photo, music and screenshot folders were the music, video and music folders.
                string pictures = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
                string music = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
                Assert.NotEqual(pictures, music);
                Assert.Equal(pictures, fs.GetDefaultFolder(CPC.PlatformDepended.IFileSystem.EFolderType.Photo));
                Assert.Equal(music, fs.GetDefaultFolder(CPC.PlatformDepended.IFileSystem.EFolderType.Music));
                Assert.Equal(pictures, fs.GetDefaultFolder(CPC.PlatformDepended.IFileSystem.EFolderType.Screenshots));
            }
            finally
            {
                // Directory.Delete throws on a missing folder, and the start may not have created
                // it.
                if (Directory.Exists(data))
                    Directory.Delete(data, true);
            }
        }

        /// <summary>
        /// A header API that reports a system header as possible.
        /// </summary>
        class HeaderApiPossible : AppWindowHeaderApi
        {
            public override bool IsPossible() { return true; }
        }

        [Fact]
        public void Window_buttons_show_without_a_system_header_and_the_app_header_indicators_share_its_width()
        {
            AppStart.Start();
            var wnd = AppStart.Window;
            var header = new global::PriroRel.FtvAppWindows.FtvTopMainMenu.WindowHeaderButtons(true, false, wnd);
            try
            {
                // The window-buttons grid is named "wndbuttons"; the second of all the buttons is
                // the close button, and clicking the first records one Minimize call.
                Assert.Equal("wndbuttons", ((global::PriroRel.DefaultFrameworkGrid)header._WindowHeaderButtons)._Name);
                var buttons = (List<UIC.UIElementModels.TopButtons.TopButtonBase>)AppStart.Field(header, "_AllButtons");
                Assert.IsType<UIC.UIElementModels.TopButtons.TopButtonWindowClose>(buttons[1]);
                buttons[0].OnClick();
                Assert.Equal(1, Count("Minimize"));
                Assert.True(header._WindowHeaderButtons.IsVisible);
                // Showing the app header hides the window buttons.
                CPC.Customization.AppMainWindowManager._m.bVisibleAppHeader = true;
                Assert.False(header._WindowHeaderButtons.IsVisible);
            }
            finally
            {
                CPC.Customization.AppMainWindowManager._m.bVisibleAppHeader = false;
                // OnDestroy detaches this header from the window before another one is built.
                header.OnDestroy();
            }
            wnd.AppWindowHeaderApi = new HeaderApiPossible();
            // When a system header is possible, no window-buttons grid is built at all.
            Assert.Null(new global::PriroRel.FtvAppWindows.FtvTopMainMenu.WindowHeaderButtons(true, false, wnd)._WindowHeaderButtons);

            // The lock (always) and the update indicator (an update is there) take their width and a divider each;
            // the volume takes what is left after its own divider.
            var indicators = new global::PriroRel.FtvAppWindows.AppHeaderTopMenu.AppHeaderTvModeButtons();
            // The flag matters only while Create builds the indicators, so the update indicator is
            // made; finally resets it.
            UIC.UIElementModels.TopButtons.TopButtonUpdateInd.g_bUpdateAvailable = true;
            try
            {
                indicators.Create(wnd);
            }
            finally
            {
                UIC.UIElementModels.TopButtons.TopButtonUpdateInd.g_bUpdateAvailable = false;
            }
            indicators.SetVolumeVisible(true);
            var volume = ((global::PriroRel.UIElements.TopPanel.TopPanelVolumeView)AppStart.Field(indicators, "_TopPanelVolumeView")).Root;
            double before = volume.WidthRequest;
            // A zero width leaves the volume's width request unchanged.
            indicators.RootView.Layout(new Rectangle(0, 0, 0, 30));
            Assert.Equal(before, volume.WidthRequest);
            indicators.RootView.Layout(new Rectangle(0, 0, 300, 30));
            // 300 minus the volume's divider 8 minus two indicators of 40 each with a divider of 8
            // each: 300 - 8 - 96 = 196.
            Assert.Equal(300 - 8 - 2 * (40 + 8), volume.WidthRequest);
        }
    }
}
