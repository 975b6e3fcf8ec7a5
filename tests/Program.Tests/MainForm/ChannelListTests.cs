/*
 * Each test starts the program on its own temporary data folder, opens the channel list mode
 * through StartAndOpenList and checks both the ChannelList the start loaded and the rows the list
 * view binds. Dispose resets the start, replaces the static ChannelList._m and deletes the folder,
 * so no test sees another test's channels.
 */
using System;
using System.IO;
using System.Linq;
using BaseEngine;
using ChList;
using CPC.Engines;
using PriroRel.MyViews;
using PriroRel.MyViews.CLOLV;
using Program.Tests.Start;
using UIC.AppWindows;
using UIC.LifeCycle;
using Xamarin.Forms;
using Xunit;

namespace Program.Tests.MainForm
{
    // The channel list: read at start from channels.txt in the data folder, shown by the channel list mode, a tap plays.
    public class ChannelListTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits with no dashes, so each test instance has its own
        /// folder name; the folder exists only once a test creates it.
        /// </summary>
        readonly string _Data = Path.Combine(Path.GetTempPath(), "progtv-chlist-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            AppStart.Reset();
            // ChannelList._m is static, so without a fresh instance the next test would start with
            // this test's channels.
            ChannelList._m = new ChannelList();
            if (Directory.Exists(_Data))
                Directory.Delete(_Data, true);
        }

        // Starts the program on the test's data folder and opens the channel list mode; its page gets a size (no layout engine here).
        ChannelListOverListView StartAndOpenList()
        {
            // The beforeWindow callback sets ForceDataFolder before the window is built, so the
            // start reads channels.txt from _Data and not from the real data folder.
            var wnd = AppStart.Start(beforeWindow: () => AppParamsProcessor._m = new AppParamsProcessor { ForceDataFolder = _Data }).MyAppWindow;
            wnd.IUIMainApi_SwitchMode(ELeftPanelMode.ChannelListMode, EVideoPanelMode.Unknown);
            var page = (Layout<View>)wnd.FtvPanelsLayout._LeftPanelMenuPlace.Children.Single();
            page.Layout(new Rectangle(0, 0, 300, 600));
            return (ChannelListOverListView)page.Children.Single();
        }

        [Fact]
        public void The_channels_read_at_start_show_in_the_channel_list_mode_and_a_tap_plays_one()
        {
            Directory.CreateDirectory(_Data);
            File.WriteAllText(Path.Combine(_Data, "channels.txt"), "# number, caption, type, url\n1\tBBC One\ttv\tfreq=1\n2\tRadio 4\tradio\tfreq=2\n3\tBBC Two\ttv\tfreq=3\n4\tITV\ttv\tfreq=4\n");
            var list = StartAndOpenList();
            // ChannelList keeps all four entries in file order, the radio one included; the
            // leading line that starts with # yields no channel.
            Assert.Equal(new[] { "BBC One", "Radio 4", "BBC Two", "ITV" }, ChannelList._m.Channels.Select(c => c.m_Caption));
            Assert.Equal("TV", ((Label)AppStart.Field(AppStart.Window.LeftMenuPanelCaptionModel, "_Caption")).Text);
            var items = list.ItemsSource.Cast<ChannelItemModel>().ToList();
            // The list in this mode shows only the tv channels, so Radio 4 is missing and items[1]
            // is BBC Two.
            Assert.Equal(new[] { "BBC One", "BBC Two", "ITV" }, items.Select(i => i.Caption));

            list.SendItemTapped(items[1]);
            // Tapping the BBC Two row makes that node's channel current on the current graph and
            // logs the app caption for it.
            Assert.Same(items[1].Node.Channel, CurrentChannelStore.UI_GetCurrent_Channel(GraphID.Current()));
            Assert.Equal("SetAppCaption BBC Two ", AppStart.Calls.Last(c => c.StartsWith("SetAppCaption")));
        }

        [Fact]
        public void Without_channels_txt_the_list_shows_its_empty_row_and_a_tap_plays_nothing()
        {
            // No channels.txt is written, and the data folder is not even created.
            var list = StartAndOpenList();
            Assert.Empty(ChannelList._m.Channels);
            // With no channels the list binds one placeholder row, not an empty source, and draws
            // it with EmptyItemCell.
            var row = (MyListView.EmptyListItemModel)list.ItemsSource.Cast<object>().Single();
            Assert.Equal("No channels", row.Caption);
            Assert.IsType<EmptyItemCell>(list.ItemTemplate.CreateContent());

            var current = CurrentChannelStore.UI_GetCurrent_Channel(GraphID.Current());
            // The current channel and the call count are kept so the tap on the placeholder can be
            // shown to change neither.
            int calls = AppStart.Calls.Count;
            list.SendItemTapped(row);
            Assert.Same(current, CurrentChannelStore.UI_GetCurrent_Channel(GraphID.Current()));
            Assert.Equal(calls, AppStart.Calls.Count);
        }
    }
}
