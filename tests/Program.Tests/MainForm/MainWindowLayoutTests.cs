/*
 * Each test builds the window through AppStart, switches left-panel and video-panel modes, and
 * reads back grid definitions, cell positions, requested sizes and paddings from the panel layout.
 * Helpers turn grid lengths and thicknesses into short strings and walk the view tree to find and
 * click page buttons. PageModel is registered in LeftMenuPageModelContext.g_Models, so the window
 * builds it for a mode; it records each call in _Calls and answers from the test's fields. Dispose
 * clears the statics the tests change (page factories, menu shares, safe-area paddings, the header
 * flag) and resets the start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using global::PriroRel.Code;
using global::PriroRel.FtvAppWindows;
using global::PriroRel.MainForm;
using global::PriroRel.MyViews;
using global::PriroRel.OSD;
using global::PriroRel.PlaybackUI;
using Program.Tests.Start;
using UIC;
using UIC.Actions;
using UIC.AppWindows;
using UIC.LeftMenuPages;
using Xamarin.Forms;
using Xunit;

namespace Program.Tests.MainForm
{
    // The main window's panels (left menu, resize divider, OSD host), the menu's resizing and the left menu's pages,
    // through the window the start builds. No layout engine here: the tests give the views their bounds.
    public class MainWindowLayoutTests : IDisposable
    {
        /// <summary>
        /// Log of what PageModel was asked, in call order, compared whole by the button tests.
        /// </summary>
        readonly List<string> _Calls = new List<string>();
        /// <summary>
        /// Set by PageModel's constructor, so the test can reach the model the window created.
        /// </summary>
        PageModel _Model;
        /// <summary>
        /// Captions PageModel returns for OK and the custom button; null leaves the window's
        /// default caption.
        /// </summary>
        string _Ok, _Custom;
        /// <summary>
        /// _CancelBack is returned from IsCancelBackButton; _Handled is the answer to OnCancel and
        /// DoCustomButton, where true keeps the page open.
        /// </summary>
        bool _CancelBack, _Handled;
        LeftMenuPageModelContext.EResult _OkResult;

        public void Dispose()
        {
            // g_Models and _MenuShares are static, so a registered page or a dragged menu share
            // would otherwise carry into the next test.
            LeftMenuPageModelContext.g_Models.Clear();
            ((IDictionary)typeof(DisplayState).GetField("_MenuShares", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
            FTVDisplayState.SafeAreaPadding = FTVDisplayState.MenuSafeAreaPadding = FTVDisplayState.OsdSafeAreaPadding = new Thickness(0);
            UIC.TopMenu.UicTopMainMenu.IsGoodOS4AppHeader = false;
            AppStart.Reset();
        }

        // A page model whose buttons and answers the test sets; it tells what it was asked.
        class PageModel : LeftMenuPageModelContext
        {
            readonly MainWindowLayoutTests _T;
            /// <summary>
            /// Stores itself in the test so a later step can reach its buttons control.
            /// </summary>
            public PageModel(CreateParams p, MainWindowLayoutTests t) : base(p) { _T = t; t._Model = this; }
            public TALSALIA.UIC.UIElementModels.TopButtons.UIElementModelsViewCreator.IButtonsControl Buttons => _CreateParams.ViewCreator.ButtonsControl;
            public override string GetOKButtomCaptionOrNull() => _T._Ok;
            public override string GetCustomButtonCaptionOrNull() => _T._Custom;
            public override bool IsCancelBackButton() => _T._CancelBack;
            public override EResult DoSelfOK(bool isHardwareKey) { _T._Calls.Add("OK " + isHardwareKey); return _T._OkResult; }
            public override bool OnCancel() { _T._Calls.Add("Cancel"); return _T._Handled; }
            public override bool DoCustomButton() { _T._Calls.Add("Custom"); return _T._Handled; }
            public override bool SendSimpleCommand(EUICSimpleCommands cmd) { _T._Calls.Add(cmd.ToString()); return true; }
            public override void BeforeDestroy() { _T._Calls.Add("BeforeDestroy " + Mode); }
        }

        /// <summary>
        /// Default size is landscape, 1000 wide and 600 tall, which the menu-width numbers below
        /// are based on.
        /// </summary>
        static AppWindowForms Start(double width = 1000, double height = 600)
        {
            return AppStart.Start(width, height).MyAppWindow;
        }

        static string Defs(IEnumerable<GridLength> lengths)
        {
            // Encodes lengths as, for example, "Auto|Auto|Star"; an absolute length shows as its
            // number.
            return string.Join("|", lengths.Select(l => l.IsAuto ? "Auto" : l.IsStar ? "Star" : l.Value.ToString()));
        }

        static string Cols(Grid g) { return Defs(g.ColumnDefinitions.Select(c => c.Width)); }
        static string Rows(Grid g) { return Defs(g.RowDefinitions.Select(r => r.Height)); }

        static string T(Thickness t)
        {
            // Rounds each side to two places, so a computed margin such as 922.2222 reads as
            // 922.22.
            return string.Join(",", new[] { t.Left, t.Top, t.Right, t.Bottom }.Select(v => Math.Round(v, 2)));
        }

        static Grid MenuAndOsd(AppWindowForms w)
        {
            return (Grid)w.FtvPanelsLayout._LeftMenuAndOsdLayoutManager.LeftMenuAndOsdLayout;
        }

        static IEnumerable<Element> Tree(Element e)
        {
            // Pre-order walk that yields the element itself first and descends only into Layout
            // children.
            return new[] { e }.Concat((e as Layout)?.Children.SelectMany(Tree) ?? Enumerable.Empty<Element>());
        }

        // The buttons of the page views under root, as the user sees them.
        static List<TextButtonView> Buttons(View root)
        {
            return Tree(root).OfType<TextButtonView>().ToList();
        }

        static string Texts(View root) { return string.Join(",", Buttons(root).Select(b => b.Text)); }

        static void Click(View root, int index)
        {
            // The index counts buttons in tree order, hidden ones included.
            Buttons(root)[index]._FormsMyControlHelper.CallClick2();
        }

        [Fact]
        public void Menu_and_osd_are_placed_by_the_menu_side_the_orientation_and_the_video_panel()
        {
            var w = Start();
            var pl = w.FtvPanelsLayout;
            var g = MenuAndOsd(w);
            View menu = pl._LeftPanel.Root2, osd = pl._OsdParentPanel.Root2;
            // Before any mode is shown the menu requests no width.
            Assert.Equal(0, menu.WidthRequest);

            w.IUIMainApi_SwitchMode(ELeftPanelMode.MainMenu, EVideoPanelMode.Unknown);
            // Landscape with the menu on the left: menu and divider size to content, the OSD host
            // takes the rest.
            Assert.Equal("Auto|Auto|Star", Cols(g));
            Assert.Equal(new[] { 0, 1, 2 }, new[] { Grid.GetColumn(menu), Grid.GetColumn(pl._ResizeDivFrame), Grid.GetColumn(osd) });
            // The menu takes 300 of the 1000-wide window.
            Assert.Equal(300, menu.WidthRequest, 3);

            // The option alone changes nothing; OnResize reapplies the layout, which mirrors the
            // columns and puts the menu last.
            UIC.Options.RightMenuMode = true;
            w.OnResize(1000, 600);
            Assert.Equal("Star|Auto|Auto", Cols(g));
            Assert.Equal(new[] { 2, 0 }, new[] { Grid.GetColumn(menu), Grid.GetColumn(osd) });

            // A page taller than wide switches to OSD_List, stacking the panels in rows with the
            // menu in the bottom row, 400 of the 1000 height.
            AppStart.Page.Layout(new Rectangle(0, 0, 600, 1000));
            Assert.Equal(PanelsLayoutManager.EPLMMode.OSD_List, pl._PlmMode);
            Assert.Equal("Star|Auto|Auto", Rows(g));
            Assert.Equal(2, Grid.GetRow(menu));
            Assert.Equal(400, menu.HeightRequest, 3);

            // A radio-on-top video mode switches to VStack, where the rows reverse and the OSD
            // host's height follows the radio panel's minimum height.
            w.IUIMainApi_SwitchMode(ELeftPanelMode.Unknown, EVideoPanelMode.RadioTopContentPanel);
            Assert.Equal(PanelsLayoutManager.EPLMMode.VStack, pl._PlmMode);
            Assert.Equal("Auto|Auto|Star", Rows(g));
            pl.OnRadioOnTopMinHeightChange(250);
            Assert.Equal(250, osd.HeightRequest);
        }

        [Fact]
        public void The_safe_area_pads_the_menu_and_the_osd_on_their_outer_sides()
        {
            var w = Start();
            var pl = w.FtvPanelsLayout;
            FTVDisplayState.SafeAreaPadding = new Thickness(10, 20, 30, 40);
            // The paddings apply only while the platform asks for safe-area padding.
            UIC.PlatformDepended.API.MobileFullscreenMode.bRequestSafeAreaPadding = true;

            w.IUIMainApi_SwitchMode(ELeftPanelMode.MainMenu, EVideoPanelMode.Unknown);
            // Landscape: the left menu drops the right inset, the OSD host drops the left one, so
            // neither pads the side the two share.
            Assert.Equal("10,20,0,40", T(pl._LeftPanel.Padding));
            Assert.Equal("0,20,30,40", T(pl._OsdParentPanel.Padding));

            AppStart.Page.Layout(new Rectangle(0, 0, 600, 1000));
            // Portrait: the menu in the bottom row drops its top inset, while the OSD host takes
            // all four.
            Assert.Equal("10,0,30,40", T(pl._LeftPanel.Padding));
            Assert.Equal("10,20,30,40", T(pl._OsdParentPanel.Padding));

            AppStart.Page.Layout(new Rectangle(0, 0, 1000, 600));
            w.IUIMainApi_Back(EBackType.UIC_Back, EMenuPanelDialogButton.BACK);
            w.IUIMainApi_SwitchMode(ELeftPanelMode.Unknown, EVideoPanelMode.FULL_SCREEN);
            // After Back closes the menu and the video goes full screen, the menu panel carries no
            // padding.
            Assert.Equal("0,0,0,0", T(pl._LeftPanel.Padding));

            UIC.PlatformDepended.API.MobileFullscreenMode.bRequestSafeAreaPadding = false;
            w.IUIMainApi_SwitchMode(ELeftPanelMode.MainMenu, EVideoPanelMode.Unknown);
            // With the request flag off both panels lose their padding even though SafeAreaPadding
            // is still set.
            Assert.Equal("0,0,0,0", T(pl._LeftPanel.Padding));
            Assert.Equal("0,0,0,0", T(pl._OsdParentPanel.Padding));
        }

        [Fact]
        public void Where_the_os_suits_an_app_header_the_panels_take_the_root_row_under_it()
        {
            Start();
            // Set after Start, so the main window is already built; only the window created next
            // sees it.
            UIC.TopMenu.UicTopMainMenu.IsGoodOS4AppHeader = true;
            // The main window would also show the header (WPF's menu bar): a second window has the same root.
            var pl = AppWindowForms.AppWindowFormsFactory.CreateAppWindow(MultiAppWindow.EID.Second_AppWindow, new AppWindowContentPage()).FtvPanelsLayout;
            var layout = pl._LeftMenuAndOsdLayoutManager.LeftMenuAndOsdLayout;
            var video = pl.VideoPanelsLayout.ViewVideoPanelForWindowDeltaSize();

            // The header takes an Auto row and the panels the star row below it.
            Assert.Equal("Auto|Star", Rows(pl.RootLayout));
            Assert.Equal(1, Grid.GetRow(layout));
            // The video spans both rows and is added before the panel layout, so the panel layout
            // is drawn over it.
            Assert.Equal(2, Grid.GetRowSpan(video));
            Assert.True(pl.RootLayout.Children.IndexOf(video) < pl.RootLayout.Children.IndexOf(layout));
        }

        [Fact]
        public void A_new_size_resizes_the_menu_and_the_pip_tiles_and_a_turn_stacks_the_panels()
        {
            var w = Start();
            var pl = w.FtvPanelsLayout;
            w.IUIMainApi_SwitchMode(ELeftPanelMode.MainMenu, EVideoPanelMode.RadioContentPanel);
            // Two playback panels on indices 0 and 1 give the main picture and one PiP tile.
            var tiles = new[] { 0, 1 }.Select(i =>
            {
                var p = (SimpleTvPlaybackPanel)w.CreatePlaybackPanel(false);
                p.Create(BaseEngine.GraphID.Current(), i);
                return p;
            }).ToList();

            w.OnResize(1200, 700);
            // No layout engine runs here, so the root is laid out by hand at the new size.
            pl.RootLayout.Layout(new Rectangle(0, 0, 1200, 700));
            // The menu keeps the same share: 360 of 1200, as 300 of 1000 before.
            Assert.Equal(360, pl._LeftPanel.Root2.WidthRequest, 3);
            var views = pl.VideoPanelsLayout._VideoPanels;
            // The main picture has no margin; the PiP tile is placed by its margin inside the
            // video area.
            Assert.Equal("0,0,0,0", T(views[0].Margin));
            Assert.Equal("922.22,380,4,166", T(views[1].Margin));

            // Kept from before the turn to show the info button panel is built anew by
            // AfterRotate.
            var info = ((OSDManagerForms)w.OSD).InfoButtonPanelOrNull;
            w.AfterRotate(600, 1000);
            Assert.Equal(PanelsLayoutManager.EPLMMode.OSD_List, pl._PlmMode);
            Assert.Equal("Star|Auto|Auto", Rows(MenuAndOsd(w)));
            Assert.NotNull(info);
            Assert.NotSame(info, ((OSDManagerForms)w.OSD).InfoButtonPanelOrNull);
            tiles.ForEach(p => p.Destroy());
        }

        [Fact]
        public void The_tv_picture_goes_into_the_platforms_grid_and_back()
        {
            var w = Start();
            var layout = w.FtvPanelsLayout.VideoPanelsLayout;
            w.IUIMainApi_SwitchMode(ELeftPanelMode.Unknown, EVideoPanelMode.RadioContentPanel);
            var panel = (SimpleTvPlaybackPanel)w.CreatePlaybackPanel(false);
            panel.Create(BaseEngine.GraphID.Current(), 0);
            var main = layout.GetMainVideoPanel();
            var parent = (Grid)main.Parent;
            var tv = new Grid();

            // The main video panel moves out of its grid into the given one, and the OSD host is
            // hidden while it is there.
            layout.ITvPosition_Set(tv);
            layout.ITvPosition_SetMargin(new Thickness(5));
            Assert.Same(main, tv.Children.Single());
            Assert.False(w.FtvPanelsLayout._OsdParentPanel.IsVisible);
            // Reset puts the panel back as the only child of its first parent and shows the OSD
            // host again.
            layout.ITvPosition_Reset();
            Assert.Empty(tv.Children);
            Assert.Same(main, parent.Children.Single());
            Assert.True(w.FtvPanelsLayout._OsdParentPanel.IsVisible);
            panel.Destroy();
        }

        [Fact]
        public void Dragging_the_menu_edge_resizes_the_menu_down_to_its_floor()
        {
            var w = Start();
            var pl = w.FtvPanelsLayout;
            View menu = pl._LeftPanel.Root2;
            var drag = w.ResizingMenuManager;
            // Reads the stored menu share for this window and menu mode, which the drag updates.
            Func<double> share = () => DisplayState.GetMenuWidth(w, pl._MenuWithMode);
            // With no menu shown a touch near x 300 is not taken and nothing resizes.
            Assert.False(drag.OnTouchEventDip(295, 10, EMyTouchAction.DOWN, true));
            Assert.Equal(0, menu.WidthRequest);

            w.IUIMainApi_SwitchMode(ELeftPanelMode.MainMenu, EVideoPanelMode.Unknown);
            // The menu gets bounds 300 wide, so its edge lies at x 300, near the touch at 295.
            menu.Layout(new Rectangle(0, 0, 300, 600));
            Assert.True(drag.OnTouchEventDip(295, 10, EMyTouchAction.DOWN, true));
            // A one-dip move does not start a resize: the divider stays hidden and the width stays
            // 300.
            drag.OnTouchEventDip(296, 10, EMyTouchAction.MOVE, true);
            Assert.False(pl._ResizeDivFrame.IsVisible);
            Assert.Equal(300, menu.WidthRequest, 3);

            // A move to x 400 shows the 4-wide divider and stores a share of 0.405 of the width,
            // with the menu requesting 403.
            drag.OnTouchEventDip(400, 10, EMyTouchAction.MOVE, true);
            Assert.True(pl._ResizeDivFrame.IsVisible);
            Assert.Equal(0.405, share(), 3);
            Assert.Equal(403, menu.WidthRequest, 3);
            Assert.Equal(4, pl._ResizeDivFrame.WidthRequest);

            drag.OnTouchEventDip(20, 10, EMyTouchAction.MOVE, true);
            // While dragging, the width follows the finger below the floor; on release it settles
            // at 100, a share of 0.1.
            Assert.Equal(98, menu.WidthRequest, 3);
            drag.OnTouchEventDip(20, 10, EMyTouchAction.UP, true);
            Assert.False(pl._ResizeDivFrame.IsVisible);
            Assert.Equal(100, menu.WidthRequest, 3);
            Assert.Equal(0.1, share(), 3);

            // Portrait: the share of the height below the dragged edge.
            AppStart.Page.Layout(new Rectangle(0, 0, 600, 1000));
            menu.Layout(new Rectangle(0, 600, 600, 400));
            // The touch lands just below the menu's top edge at 600; moving to 500 gives the menu
            // 505 of the 1000 height, a share of 0.505.
            drag.OnTouchEventDip(10, 605, EMyTouchAction.DOWN, true);
            drag.OnTouchEventDip(10, 500, EMyTouchAction.MOVE, true);
            drag.OnTouchEventDip(10, 500, EMyTouchAction.UP, true);
            Assert.Equal(0.505, share(), 3);
            Assert.Equal(505, menu.HeightRequest, 3);

            // The window's own touches drag the edge while the video is closed (else the video panel's swipe does).
            Assert.False(drag.OnTouchEventDipIfNeed(10, 505, EMyTouchAction.DOWN, true));
            w.IUIMainApi_SwitchMode(ELeftPanelMode.Unknown, EVideoPanelMode.ClosedVideo);
            // After ClosedVideo the same touch is passed to the resize manager and taken.
            Assert.True(drag.OnTouchEventDipIfNeed(10, 505, EMyTouchAction.DOWN, true));
        }

        [Fact]
        public void A_page_fills_the_menu_place_with_its_caption_and_back_closes_it()
        {
            var w = Start();
            var pl = w.FtvPanelsLayout;
            var modes = new List<ELeftPanelMode>();
            w.LeftMenuPanelManager.OnChangeMenuMode += modes.Add;
            // With this factory the window builds PageModel whenever MainMenu is shown.
            LeftMenuPageModelContext.g_Models[ELeftPanelMode.MainMenu] = p => new PageModel(p, this);
            Func<string> caption = () => string.Join(",", pl.LeftTopCaptionLayout.Children.Select(c => (c as Label)?.Text ?? c.GetType().Name));

            w.IUIMainApi_SwitchMode(ELeftPanelMode.MainMenu, EVideoPanelMode.Unknown);
            Assert.Equal(ELeftPanelMode.MainMenu, w.LeftMenuPanelManager.LeftPanelMode);
            Assert.True(pl._LeftPanel.IsVisible);
            // The page comes wrapped in a ScrollView whose content ends with the row holding its
            // buttons.
            var page = Assert.IsType<ScrollView>(pl._LeftPanelMenuPlace.Children.Single());
            Assert.Same(Buttons(page)[0].Parent, ((Layout)page.Content).Children.Last());
            Assert.True(w.OSD.LeftMenuVisible_LastValue);
            // The caption area holds a fixed-height placeholder button, then the mode name.
            Assert.Equal("FakeTopButtonForFixHeight,MainMenu", caption());
            Assert.Equal(new UIC.UIElementModels.TopButtons.TopButtonsParams(null, false, w)._LocalToolBarButtonSize, ((View)pl.LeftTopCaptionLayout.Children[0]).HeightRequest);
            Assert.Equal(300, pl._LeftPanel.Root2.WidthRequest, 3);

            // Switching to another page destroys the MainMenu model first, so BeforeDestroy is its
            // only call.
            w.IUIMainApi_SwitchMode(ELeftPanelMode.Vod, EVideoPanelMode.Unknown);
            Assert.NotSame(page, pl._LeftPanelMenuPlace.Children.Single());
            Assert.Equal(new[] { "BeforeDestroy MainMenu" }, _Calls);
            Assert.Equal("FakeTopButtonForFixHeight,Vod", caption());

            // Back closes the open page entirely rather than returning to MainMenu, hiding the
            // panel and zeroing its width.
            w.IUIMainApi_Back(EBackType.UIC_Back, EMenuPanelDialogButton.BACK);
            Assert.Empty(pl._LeftPanelMenuPlace.Children);
            Assert.False(pl._LeftPanel.IsVisible);
            Assert.False(w.OSD.LeftMenuVisible_LastValue);
            Assert.Null(w.LeftMenuPanelCaptionModel);
            Assert.Equal("", caption());
            Assert.Equal(0, pl._LeftPanel.Root2.WidthRequest);
            // A Back with no page open raises no further mode change, so the list ends with None.
            w.IUIMainApi_Back(EBackType.UIC_Back, EMenuPanelDialogButton.BACK);
            Assert.Equal(new[] { ELeftPanelMode.MainMenu, ELeftPanelMode.Vod, ELeftPanelMode.None }, modes.ToArray());

            // With bNoProgTVUI set the window uses an empty caption model and shows no caption.
            CPC.Customization.GlobalUI.bNoProgTVUI = true;
            w.IUIMainApi_SwitchMode(ELeftPanelMode.MainMenu, EVideoPanelMode.Unknown);
            Assert.IsType<EmptyLeftPanelMenuCaptionForms>(w.LeftMenuPanelCaptionModel);
            Assert.Equal("", caption());
        }

        [Fact]
        public void Page_buttons_show_the_models_captions_and_close_the_page_unless_it_handles_them()
        {
            var w = Start();
            var place = w.FtvPanelsLayout._LeftPanelMenuPlace;
            LeftMenuPageModelContext.g_Models[ELeftPanelMode.MainMenu] = p => new PageModel(p, this);
            Action show = () => w.IUIMainApi_SwitchMode(ELeftPanelMode.MainMenu, EVideoPanelMode.Unknown);

            show();
            // With no captions set the page shows the default OK and Cancel.
            Assert.Equal("OK,Cancel", Texts(place));
            Click(place, 0);
            // OK from a click passes false for the hardware key; with the default result the page
            // is destroyed and the mode becomes None.
            Assert.Equal(new[] { "OK False", "BeforeDestroy MainMenu" }, _Calls);
            Assert.Equal(ELeftPanelMode.None, w.IUIMainApi_GetMenuMode());

            // NO_OK_BUTTON removes OK, and Cancel is then shown as Back.
            _Ok = LeftMenuPageModelContext.NO_OK_BUTTON;
            show();
            Assert.Equal("Back", Texts(place));
            Click(place, 0);
            Assert.Equal(ELeftPanelMode.None, w.IUIMainApi_GetMenuMode());

            _Calls.Clear();
            _Ok = "Save";
            _Custom = "Edit";
            // _CancelBack keeps the Cancel caption, and _Handled makes Cancel and the custom
            // button keep the page open.
            _CancelBack = _Handled = true;
            _OkResult = LeftMenuPageModelContext.EResult.CLOSE_DIALOG;
            show();
            Assert.Equal("Save,Cancel,Edit", Texts(place));
            _Model.Buttons.SetButtonVisible(EMenuPanelDialogButton.CUSTOM_2, false);
            // Hiding CUSTOM_2 hides none of the three shown buttons.
            Assert.True(Buttons(place).All(b => b.IsVisible));
            Click(place, 0);
            Click(place, 1);
            Click(place, 2);
            // Each click reaches the model in order, and the page is still open after all three.
            Assert.Equal(new[] { "OK False", "Cancel", "Custom" }, _Calls);
            Assert.Equal(ELeftPanelMode.MainMenu, w.IUIMainApi_GetMenuMode());
            _Handled = false;
            // Once the custom button is not handled the page closes.
            Click(place, 2);
            Assert.Equal(ELeftPanelMode.None, w.IUIMainApi_GetMenuMode());

            // A right-options page: in the main window OK only if captioned, no Back; in another window its Back
            // asks the window to close the options panel.
            LeftMenuPageModelContext.g_Models[ELeftPanelMode.C_PLM_OnlyLeftPanel] = p => new PageModel(p, this);
            _Ok = _Custom = null;
            _CancelBack = false;
            var host = w.FtvPanelsLayout._OsdParentPanel.Root2;
            w.IUIMainApi_SwitchMode(ELeftPanelMode.Unknown, EVideoPanelMode.MenuForPhones);
            // On the options host of the main window no OK caption means no buttons at all, and no
            // Back is added.
            Assert.Equal("", Texts(host));
            _Ok = "Save";
            w.IUIMainApi_SwitchMode(ELeftPanelMode.Unknown, EVideoPanelMode.MenuForPhones);
            Assert.Equal("Save", Texts(host));

            var second = AppWindowForms.AppWindowFormsFactory.CreateAppWindow(MultiAppWindow.EID.Second_AppWindow, new AppWindowContentPage());
            // The second window shows the same page with Save and Cancel.
            second.IUIMainApi_SwitchMode(ELeftPanelMode.MainMenu, EVideoPanelMode.MenuForPhones);
            host = second.FtvPanelsLayout._OsdParentPanel.Root2;
            Assert.Equal("Save,Cancel", Texts(host));
            _Calls.Clear();
            Click(host, 1);
            // Cancel there does not call OnCancel; it sends the window the command to close the
            // options panel.
            Assert.Equal(new[] { "Close_OptionsPanel_CancelButton" }, _Calls);
        }
    }
}
