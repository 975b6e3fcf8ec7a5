/*
 * Tests build the program's list views as their panels do: the channel list cells, the EPG events
 * list and the VOD films grid. They check what the lists show, how they group, colour and lay out
 * their items, and where clicks, long presses and context menus go. The nested Menus class stands
 * in as API.Menus: views register their menu-opening handler with it, and Open runs that handler
 * and turns the items handed back into "text icon" strings. FilmsOwner records the VOD grid's
 * calls. The constructor sets the colour scheme, a current EPG channel, the menus and a sync;
 * Dispose removes panels, resets the program and restores the globals the tests changed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BaseEngine;
using BaseTypes;
using ChList;
using CPC.Scheduler;
using EPG;
using EPG.Data;
using JalneRia;
using PriroRel.Code;
using PriroRel.MyViews;
using PriroRel.MyViews.CLOLV;
using PriroRel.MyViews.UIEpg;
using PriroRel.UIElements;
using PriroRel.VideoPanels.VODui;
using UIC;
using UIC.Actions;
using UIC.AppWindows;
using UIC.Epg;
using UIC.Helpers;
using UIC.MenuModels;
using UIC.MultiChannel;
using UIC.PlatformDepended;
using UIC.UIElementModels.LongList;
using VOD;
using Xamarin.Forms;
using Program.Tests.Start;
using Xunit;
using EpgItem = PriroRel.MyViews.UIEpg.EpgEventsListView.EpgEventItemModel;

namespace Program.Tests.PriroRel
{
    // The lists (channel cells, EPG events, the VOD grid) and their context menus, as their panels create and drive them.
    public class ListsTests : IDisposable
    {
        // The platform's menus: the menu builder of each view, and the items it hands over when a menu opens.
        class Menus : IMenus
        {
            /// <summary>
            /// One opening handler per view, keyed by the view object; a second InitContextMenu for
            /// the same view replaces the first.
            /// </summary>
            readonly Dictionary<object, EventHandler> _Opening = new Dictionary<object, EventHandler>();
            /// <summary>
            /// The item list from the last ConvertAndSetContextMenu call, cleared at each Open.
            /// </summary>
            UicMenuItemList _Handed;

            public override void ShowContextMenu(UicMenuItemList uicMenuList, AppWindow wnd, GraphID graphID, object view, double x, double y) { }
            public override void InitContextMenu(object view, EventHandler onOpening) { _Opening[view] = onOpening; }
            public override void ConvertAndSetContextMenu(UicMenuItemList list, object view, Node currentNode, GraphID graphID) { _Handed = list; }
            public override void OnMainFormInit() { }

            // Opens the view's menu: the items handed over ("text icon"), or null.
            public string[] Open(object view)
            {
                _Handed = null;
                // Throws KeyNotFoundException for a view that no menu was set up for. A handler
                // that hands nothing over leaves _Handed null, so Open returns null.
                _Opening[view](view, EventArgs.Empty);
                // Each entry is the item's text, a space and its image ID, which can be empty, as
                // in "Zoom ".
                return _Handed?.Select(i => i.Text + " " + FtvPopupMenus.GetImageIDForMenuItem(i)).ToArray();
            }
        }

        class FilmsOwner : IVodFilmsCollectionViewOwner
        {
            public readonly List<string> Calls = new List<string>();
            public void IVodFilmsCollectionViewOwner_OnClick(VodNode node, bool repeated) { Calls.Add("click " + node.Caption); }
            public void IVodFilmsCollectionViewOwner_OnLockPress(VodNode node) { Calls.Add("long " + node.Caption); }
        }

        /// <summary>
        /// The globals replaced here, put back in Dispose.
        /// </summary>
        readonly IMenus _OldMenus = API.Menus;
        readonly EpgStorage _OldEpg = EpgInstance.MainStorage;
        readonly Menus _Menus = new Menus();
        /// <summary>
        /// Wall-clock local time converted to UTC, so the events fall on the expected local days
        /// whatever the machine's time zone.
        /// </summary>
        static DateTime Local(int day, int h, int m) => new DateTime(2026, 5, day, h, m, 0, DateTimeKind.Local).ToUniversalTime();

        /// <summary>
        /// Three back-to-back events: A and B start on one local day and C at 00:15 of the next; B
        /// lasts 105 min and C lasts 45 min.
        /// </summary>
        readonly EpgEvent A = new EpgEvent(Local(3, 21, 0), Local(3, 22, 30), "A", "");
        readonly EpgEvent B = new EpgEvent(Local(3, 22, 30), Local(4, 0, 15), "B", "");
        readonly EpgEvent C = new EpgEvent(Local(4, 0, 15), Local(4, 1, 0), "C", "");
        /// <summary>
        /// Channel number 7 on a default DeviceID, set as the current EPG channel in the
        /// constructor.
        /// </summary>
        readonly EpgChannel _Epg = new EpgChannel(new Channel { m_ID = new ChannelID(new DeviceID(), 7) });

        public ListsTests()
        {
            MyColors.OnColorScheme(false, false, false);
            EpgInstance.MainStorage.CurrentEpgChannel = _Epg;
            API.Menus = _Menus;
            // The start's sync (lists select on the UI thread from a pool thread); left set: such a thread may still come.
            if (CPC.PlatformDepended.Sync == null)
                CPC.PlatformDepended.Sync = new global::PriroRel.PlatformDependedCode.WpfSync();
        }

        public void Dispose()
        {
            // ToList copies the panels, since RemovePanel changes the list.
            foreach (var panel in ProgTVMultiChannelManager._m.Panels.ToList())
                ProgTVMultiChannelManager._m.RemovePanel(panel);
            AppStart.Reset();
            EpgInstance.MainStorage.CurrentEpgChannel = null;
            EpgInstance.MainStorage = _OldEpg;
            // A fresh channel list drops what LoadChannels put in.
            ChannelList._m = new ChannelList();
            ChannelListOverListView._CreatingMode = ChannelItemBaseModel.EMode.SmallLogoWithCaptionAndDescription;
            API.Menus = _OldMenus;
            // Static settings of the list and grid are set back before the next test.
            VodFilmsListViewItemsRawView.g_ColumnsCount = 1;
            // Removes the reminder and record tasks that the EPG test adds.
            foreach (var task in CPCScheduler._m.GetList())
                CPCScheduler._m.Remove(task);
        }

        // A file of the engine's channels: BBC One (TV) and Radio 4; the channels read from it.
        static List<Node> LoadChannels()
        {
            string file = Path.GetTempFileName();
            // Tab-separated lines of number, caption, type and URL; the # line is a header, so
            // Load counts 2 channels.
            File.WriteAllText(file, "# number, caption, type, url\n1\tBBC One\ttv\thttp://tv/1\n2\tRadio 4\tradio\thttp://radio/4\n");
            Assert.Equal(2, ChannelList._m.Load(file));
            File.Delete(file);
            // The first TV node and the first radio node.
            return new List<Node> { ChannelList._m.TvRoot.Children[0], ChannelList._m.RadioRoot.Children[0] };
        }

        [Fact]
        public void ChannelCell_shows_the_node_its_event_and_marks_and_a_click_plays_it_in_the_main_video()
        {
            AppStart.Start();
            var nodes = LoadChannels();
            Node bbc = nodes[0];
            Assert.Same(bbc.Channel, ChannelList._m.FindChannel(new ChannelID(new DeviceID(), 1)));
            bbc.bFavorite = true;
            var epg = new EpgChannel((Channel)bbc.Channel);
            // An event that began 40 min ago and runs 100 min, so the cell's progress reads 40.
            epg.Events.Events.Add(new EpgEvent(DateTime.UtcNow.AddMinutes(-40), DateTime.UtcNow.AddMinutes(60), "News", ""));
            EpgInstance.MainStorage = new EpgStorage();
            EpgInstance.MainStorage.Add(epg);

            var mode = ChannelItemBaseModel.EMode.SmallLogoWithCaptionAndDescription;
            var list = new ChannelListOverListView(AppStart.Window, mode);
            var item = new ChannelItemModel(list, new ChListLayoutCreatorParams(mode), bbc);
            list.SetItems(new List<object> { item }, -1, true, true);
            var cell = (ViewCell)list.ItemTemplate.CreateContent();
            cell.BindingContext = item;
            var grid = (Grid)cell.View;
            var logo = grid.Children.OfType<Image>().Single();
            var caption = grid.Children.OfType<CaptionLabel>().First(l => !(l is DescriptionLabel));
            var description = grid.Children.OfType<DescriptionLabel>().Single();
            var progress = grid.Children.OfType<MyProgressBar>().Single();
            // A 3-row, 2-column grid: logo at column 0 row 0, caption at 1,0, description at 0,1
            // and progress at 1,2.
            Assert.Equal("3x2 0,0 1,0 0,1 1,2", grid.RowDefinitions.Count + "x" + grid.ColumnDefinitions.Count + string.Concat(
                new View[] { logo, caption, description, progress }.Select(v => " " + Grid.GetColumn(v) + "," + Grid.GetRow(v))));
            Assert.Equal(new object[] { "BBC One", "News", 40 }, new object[] { caption.Text, description.Text, progress.Value100 });
            Assert.Equal(Path.Combine(UIImages.UIImageFolder, "list_tv.png"), ((FileImageSource)logo.Source).File);
            // In the marks column, the first image is the favourite mark, set because the node is
            // a favourite; the second shows nothing here.
            var marks = grid.Children.OfType<StackLayout>().Single().Children.Cast<Image>().ToList();
            Assert.Equal(Path.Combine(UIImages.UIImageFolder, "list_favorite.png"), ((FileImageSource)marks[0].Source).File);
            Assert.Null(marks[1].Source);
            // Rebinding the same cell to the radio node swaps the logo to the radio image.
            cell.BindingContext = new ChannelItemModel(list, null, nodes[1]);
            Assert.Equal(Path.Combine(UIImages.UIImageFolder, "list_radio.png"), ((FileImageSource)logo.Source).File);
            // An empty custom logo ID makes the cell show no logo at all.
            bbc.CustomLogoID = "";
            cell.BindingContext = item;
            Assert.Null(logo.Source);

            // The mode without a description has one row and no description label.
            var small = (Grid)((ViewCell)new ChannelListOverListView(AppStart.Window, ChannelItemBaseModel.EMode.SmallLogoWithCaption).ItemTemplate.CreateContent()).View;
            Assert.Single(small.RowDefinitions);
            Assert.Empty(small.Children.OfType<DescriptionLabel>());

            // A tap plays the channel on the current graph and gives the engine its raw
            // parameters; the manager then switches to TV playback.
            list.SendItemTapped(item);
            Assert.Same(bbc.Channel, CPC.Engines.CurrentChannelStore.UI_GetCurrent_Channel(GraphID.Current()));
            Assert.Equal(((Channel)bbc.Channel).m_RawParams, CPC.Engines.ProgEngine.IEnginePlatformApi.g_EnginePlatformApi.EnAPI_Graph_GetChannel(GraphID.Current()));
            Assert.True(ProgTVMultiChannelManager._m.IsTvPlayback);
        }

        [Fact]
        public void Menus_of_the_channel_list_and_the_videos_hand_their_items_with_icons_but_not_over_the_vod_page()
        {
            AppStart.Start();
            API.Menus = _Menus;
            var wnd = AppStart.Window;
            Node bbc = LoadChannels()[0];
            // The engine's graph set last is the current one: the first becomes a PiP.
            GraphID pip = CPC.Engines.Main.SetChannel(new CPC.Engines.SetChannelParams(bbc, false));
            // true makes this graph current, so the first call's graph is the PiP.
            CPC.Engines.Main.SetChannel(new CPC.Engines.SetChannelParams(bbc, true));

            var list = new ChannelListOverListView(wnd, ChannelItemBaseModel.EMode.SmallLogoWithCaption);
            var cell = (ViewCell)list.ItemTemplate.CreateContent();
            cell.BindingContext = new ChannelItemModel(list, null, bbc);
            FtvPopupMenus.SetChannelListContextMenu(list, (FtvPopupMenus.IChannelListContextMenuOwner)cell.View, wnd);
            // The channel list's menu: Play with the TV icon, Play in new window with none,
            // Favorite unchecked, and Record.
            Assert.Equal(new[] { "Play list_tv", "Play in new window ", "Favorite view_check_unchecked_enabled", "Record toolbar_record" }, _Menus.Open(list));

            object main = new object(), pipView = new object();
            FtvPopupMenus.SetVideoContextMenu(main, GraphID.Current(), wnd);
            FtvPopupMenus.SetVideoContextMenu(pipView, pip, wnd);
            // The main video's menu lists audio, subtitles, zoom, ratio, mute and record; the
            // PiP's menu offers main video, record and stop.
            Assert.Equal(new[] { "Audio ", "Subtitles ", "Zoom ", "Aspect ratio ", "Mute view_check_unchecked_enabled", "Record toolbar_record" }, _Menus.Open(main));
            Assert.Equal(new[] { "Main video ", "Record toolbar_record", "Stop " }, _Menus.Open(pipView));
            // In VOD mode, opening the main video's menu hands nothing over, so Open returns null.
            wnd.IUIMainApi_SwitchMode(ELeftPanelMode.Vod, EVideoPanelMode.Unknown);
            Assert.Null(_Menus.Open(main));
        }

        // As EpgListPanel makes it.
        static EpgEventsListView NewEpgList(out EpgListModel model)
        {
            var w = new AppWindow(MultiAppWindow.EID.ID_MAIN);
            model = new EpgListModel(w);
            return new EpgEventsListView(model, w, false);
        }

        // The rows shown: "day: events" per group, or the captions of the items.
        static string[] Rows(EpgEventsListView list)
        {
            // Day groups become "caption: event, event"; anything else must be the empty-list row.
            return list._ListView.ItemsSource.Cast<object>().Select(o => o is BaseDaysGroupedListView.EpgEventDayModel d
                ? d.Caption + ": " + string.Join(", ", d.Cast<EpgItem>().Select(i => i.Caption))
                : ((MyListView.EmptyListItemModel)o).Caption).ToArray();
        }

        [Fact]
        public void EpgList_shows_one_row_without_events_then_groups_by_local_day_finds_times_marks_now_and_tasks_and_passes_clicks()
        {
            var list = NewEpgList(out var model);
            // With no events there is one placeholder row, and GotoUtcTime finds nothing.
            Assert.Equal(new[] { "No EPG events" }, Rows(list));
            Assert.False(list.GotoUtcTime(DateTime.UtcNow, false, true));

            _Epg.Events.Events.AddRange(new[] { A, B, C });
            // UpdateLanguageID rebuilds the rows from the channel's events.
            list.UpdateLanguageID();
            // B starts at 22:30 on A's day, so it is grouped there although it ends after
            // midnight; C opens the next day.
            Assert.Equal(new[] { "Sun, 2026 May 3: 21:00 A, 22:30 B", "Mon, 2026 May 4: 00:15 C" }, Rows(list));

            // A time 10 min into C selects C.
            Assert.True(list.GotoUtcTime(C.UtcTimeAsDT.AddMinutes(10), false, false));
            Assert.Same(C, list.GetCurrentEvent());
            // A time before every event finds nothing when the last argument is false, and lands
            // on the first event, A, when it is true.
            Assert.False(list.GotoUtcTime(A.UtcTimeAsDT.AddHours(-1), false, false));
            Assert.True(list.GotoUtcTime(A.UtcTimeAsDT.AddHours(-1), false, true));
            Assert.Same(A, list.GetCurrentEvent());

            // The items come in list order A, B, C, and the cell is bound to C.
            var items = list._ListView._Items.Cast<EpgItem>().ToList();
            var cell = (ViewCell)list._ListView.ItemTemplate.CreateContent();
            cell.BindingContext = items[2];
            // The first child of the row's grid is its left mark.
            var mark = ((Grid)cell.View).Children[0];
            Assert.Equal(MyColors.Transparent, mark.BackgroundColor);
            A.m_bArchive = true;
            // The reminder covers B's 105 min and the record covers C's 45 min on the same
            // channel; UpdateSchedulerList then recolours the marks.
            CPCScheduler._m.Add(new SchedulerItem { m_Type = EType.Reminder, m_ChannelID = _Epg.OrigenalChannel.m_ID, m_UtcStartTime = B.UtcTimeAsDT, m_Duration = TimeSpan.FromMinutes(105) });
            CPCScheduler._m.Add(new SchedulerItem { m_Type = EType.Record, m_ChannelID = _Epg.OrigenalChannel.m_ID, m_UtcStartTime = C.UtcTimeAsDT, m_Duration = TimeSpan.FromMinutes(45) });
            list.UpdateSchedulerList();
            Assert.Equal(MyColors.epg_list_record_mark_color, mark.BackgroundColor);
            // A's archive flag and B's reminder show as the right mark colours of the first two
            // items.
            Assert.Equal(new[] { MyColors.epg_archive_mark_color, MyColors.epg_list_reminder_mark_color }, items.Take(2).Select(i => i.RightMarkColor));

            var clicks = new List<string>();
            model.OnEventClick += (ev, source) => clicks.Add(ev.GetDefaultEpgText(null).Name + " " + source);
            // A tap on B reaches the model's OnEventClick with CLICK as the source.
            list._ListView.SendItemTapped(items[1]);
            Assert.Equal(new[] { "B CLICK" }, clicks);

            var now = new EpgEvent(DateTime.UtcNow.AddMinutes(-5), DateTime.UtcNow.AddMinutes(25), "Now", "");
            _Epg.Events.Events.AddRange(new[] { now, new EpgEvent(DateTime.UtcNow.AddMinutes(25), DateTime.UtcNow.AddMinutes(60), "Next", "") });
            // DoNow moves the marker to the start of the event running now, which began 5 min ago.
            list.DoNow();
            Assert.Equal(now.UtcTimeAsDT, list.GetMarkerUtcTimeOrMin());

            // The setting is read when the list is made, so it is off only around NewEpgList.
            // Without descriptions the rows are even, and UpdateShowDescription(true) makes them
            // uneven.
            BaseEpgEventsListView.EpgGridSettings.ShowDescription = false;
            var plain = NewEpgList(out model);
            BaseEpgEventsListView.EpgGridSettings.ShowDescription = true;
            Assert.False(plain._ListView.HasUnevenRows);
            plain.UpdateShowDescription(true);
            Assert.True(plain._ListView.HasUnevenRows);
        }

        // The rows of the grid: "[films]" each, or the empty row's caption.
        static string Rows(VodFilmsOverListView grid)
        {
            // Each row model gives its film captions in brackets; anything else must be the
            // empty-list row.
            return string.Concat(grid.ItemsSource.Cast<object>().Select(o => o is VodFilmsListViewItemsRawModel r
                ? "[" + string.Join(" ", r.Items.Select(f => f._VodNode.Caption)) + "]"
                : ((MyListView.EmptyListItemModel)o).Caption));
        }

        [Fact]
        public void VodGrid_lays_films_in_rows_of_the_width_colours_them_and_passes_long_press_and_menu()
        {
            AppStart.Start();
            API.Menus = _Menus;
            var owner = new FilmsOwner();
            var w = new AppWindow(MultiAppWindow.EID.ID_MAIN);
            var grid = new VodFilmsOverListView(new VodCollectionModel(w, owner), new MyGridGroupVert(new Grid()));
            IVodCollectionModelView view = grid;
            // Widths are in multiples of one portrait logo, and 3.5 of them gives 3 films a row.
            double f = Dimentions.VodFilmLogoPortretWidth;
            grid.Layout(new Rectangle(0, 0, 3.5 * f, 600));
            view.IVodCollectionModelView_ApplyList(true, new List<VodNode>(), 0);
            Assert.Equal("No videos", Rows(grid));
            // On the empty grid a DpadDown is not handled.
            Assert.False(grid.IMyFocusable_OnMyKeyCode(new UICKeyEventArgs(MyKeycode.DpadDown, 0, true)));

            var films = Enumerable.Range(0, 10).Select(i => new VodNode(i.ToString(), null, null)).ToList();
            view.IVodCollectionModelView_ApplyList(false, films.Take(2).ToList(), 0);
            Assert.Equal("[0 1]", Rows(grid));
            // Enter clicks the first film of the first row.
            Assert.True(grid.IMyFocusable_OnMyKeyCode(new UICKeyEventArgs(MyKeycode.Enter, 0, true)));
            Assert.Equal(new[] { "click 0" }, owner.Calls);
            view.IVodCollectionModelView_ApplyList(true, films.Take(7).ToList(), 0);
            Assert.Equal("[0 1 2][3 4 5][6]", Rows(grid));
            var last = grid._ItemsModels[2];
            // The full ten passed with false keep the existing row models: the third row is the
            // same object, now holding 6 7 8, and a fourth row holds 9.
            view.IVodCollectionModelView_ApplyList(false, films, 0);
            Assert.Equal("[0 1 2][3 4 5][6 7 8][9]", Rows(grid));
            Assert.Same(last, grid._ItemsModels[2]);
            // The test expects 20 logo widths to give 8 films a row, while half a width still
            // gives one film a row.
            grid.Layout(new Rectangle(0, 0, 20 * f, 600));
            Assert.Equal("[0 1 2 3 4 5 6 7][8 9]", Rows(grid));
            grid.Layout(new Rectangle(0, 0, f / 2, 600));
            Assert.Equal("[0][1][2][3][4][5][6][7][8][9]", Rows(grid));

            var row = grid._ItemsModels[1];
            var colours = new List<Color>();
            // Each colour change of the row is recorded by reading the changed property by name.
            row.PropertyChanged += (s, e) => colours.Add((Color)row.GetType().GetProperty(e.PropertyName).GetValue(row));
            row.OnMouseEnter(0);
            row.OnMousePress(0);
            row.OnMouseRelease(0);
            row.OnMouseLeave(0);
            // Enter gives the hover colour and press the pressed one; release returns to hover,
            // and leave sets the near-transparent one.
            Assert.Equal(new[] { MyColors.MouseOverColor, MyColors.PressedColor, MyColors.MouseOverColor, MyColors.NearTransparentIfNeed }, colours);

            // With one film a row, item 0 of row 1 is film 1, and the long press reaches the
            // owner.
            row.OnItemLongPress(0);
            Assert.Equal(new[] { "click 0", "long 1" }, owner.Calls);
            // The grid's menu holds Back, Main menu and Channel list, none with an icon.
            Assert.Equal(new[] { "Back ", "Main menu ", "Channel list " }, _Menus.Open(grid));
        }
    }
}
