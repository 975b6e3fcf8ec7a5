/*
 * Tests of how EPG events sent by the engine reach the guide list and the channel info. Each test
 * starts the program through AppStart, sets a channel with Main.SetChannel and feeds event text
 * through the native StandIn_AddEpgEvent. It then reads the rows of the list or the visible labels
 * under the video area. The constructor swaps in an empty EpgStorage. Dispose puts back the old
 * storage, resets the start and clears the current channel, so events do not carry over between
 * tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using BaseEngine;
using BaseTypes;
using CPC.Engines;
using EPG;
using EPG.Data;
using PriroRel.MyViews;
using PriroRel.MyViews.UIEpg;
using Program.Tests.Start;
using UIC.Actions.Items;
using UIC.AppWindows;
using Xamarin.Forms;
using Xunit;
using EpgItem = PriroRel.MyViews.UIEpg.EpgEventsListView.EpgEventItemModel;

namespace Program.Tests.EPG
{
    // The EPG the engine sends (its OnAddEpgEvent, through the engine stand-in) in the guide and the channel info of the
    // program as the start builds it; the EPG shown follows the channel set.
    public class EpgTests : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body, so this captures the shared storage
        /// before it is replaced.
        /// </summary>
        readonly EpgStorage _Epg = EpgInstance.MainStorage;
        /// <summary>
        /// One fixed "now" per test keeps the sent times and the expected rows in step.
        /// </summary>
        readonly DateTime _Now = DateTime.UtcNow;

        public EpgTests()
        {
            EpgInstance.MainStorage = new EpgStorage();
        }

        public void Dispose()
        {
            // Clears the video panel, if a window exists, before the start is reset.
            AppStart.Window?.IUIMainApi_SwitchMode(ELeftPanelMode.Unknown, EVideoPanelMode.NoContent);
            AppStart.Reset();
            CurrentChannelStore.Set(GraphID.Current(), null);
            EpgInstance.MainStorage = _Epg;
        }

        // Calls the engine's EPG callback for the graph (0: the current one) with the text.
        [DllImport("ProgDvbEngine", CharSet = CharSet.Unicode)]
        static extern void StandIn_AddEpgEvent(int graphID, string text);

        /// <summary>
        /// Both the ID and the raw parameters contain the number, so channels 7 and 8 are distinct.
        /// </summary>
        static Channel Tv(int number, string caption) => new Channel { m_ID = new ChannelID(default(DeviceID), number), m_Caption = caption, m_RawParams = "11766 H " + number, ChannelType = EChannelType.TV };

        /// <summary>
        /// Walks the view tree depth first. The children of a Layout&lt;View&gt; and a
        /// ContentView's Content are visited; any other element is a leaf. ToList copies the
        /// children before recursing.
        /// </summary>
        static IEnumerable<Element> All(Element e)
        {
            yield return e;
            var kids = e is Layout<View> l ? l.Children : e is ContentView c && c.Content != null ? new[] { c.Content } : new View[0];
            foreach (var k in kids.ToList())
                foreach (var d in All(k))
                    yield return d;
        }

        /// <summary>
        /// The content of the OSD parent panel, where the guide and the info are shown.
        /// </summary>
        static View VideoArea => AppStart.Window.FtvPanelsLayout._OsdParentPanel.Content;

        // The guide's rows: "day: events" per group, or the empty row's caption.
        static string[] Guide()
        {
            // With false, the video area holds a MyListView, which the cast below needs. The first
            // test passes true to read the info labels instead.
            SwitchToGuide.ShowGuide(false);
            var list = (MyListView)VideoArea;
            // Each item is either a day group (its caption, then its events' captions joined) or
            // the empty-list item.
            return list.ItemsSource.Cast<object>().Select(o => o is BaseDaysGroupedListView.EpgEventDayModel d
                ? d.Caption + ": " + string.Join(", ", d.Cast<EpgItem>().Select(i => i.Caption))
                : ((MyListView.EmptyListItemModel)o).Caption).ToArray();
        }

        /// <summary>
        /// Local clock time of now plus the given minutes, in the "HH:mm" form the guide's captions
        /// begin with.
        /// </summary>
        string At(int minutes) => _Now.AddMinutes(minutes).ToLocalTime().ToString("HH:mm");

        // Now: an event begun 12 of its 30 minutes ago (sent twice, the second replacing the first), then two more.
        string[] SendThree()
        {
            // Times are in seconds. 720 s is 12 minutes before now, 1080 s is 18 after, 2880 s is
            // 48 after, and each event lasts 1800 s (30 minutes). So Weather runs from -12 to +18,
            // Sport from 18 to 48, and Film from 48 to 78.
            int now = EpgEvent.DataTime2Seconds(_Now);
            StandIn_AddEpgEvent(0, "start=" + (now - 720) + ";duration=1800;name=Wether;description=");
            StandIn_AddEpgEvent(0, "start=" + (now + 1080) + ";duration=1800;name=Sport");
            StandIn_AddEpgEvent(0, "start=" + (now + 2880) + ";duration=1800;name=Film;description=Western");
            // This has the same start as the first event, so it replaces "Wether". The expected
            // rows therefore hold only "Weather".
            StandIn_AddEpgEvent(0, "start=" + (now - 720) + ";duration=1800;name=Weather;description=Rain later");
            // Grouped by local date, so a run that crosses midnight gives two rows, each shaped
            // like "ddd, yyyy MMM d: HH:mm Name, ...".
            var days = new[] { -12, 18, 48 }.GroupBy(m => _Now.AddMinutes(m).ToLocalTime().Date);
            var names = new Dictionary<int, string> { { -12, "Weather" }, { 18, "Sport" }, { 48, "Film" } };
            return days.Select(d => d.Key.ToString("ddd, yyyy MMM d") + ": " + string.Join(", ", d.Select(m => At(m) + " " + names[m]))).ToArray();
        }

        [Fact]
        public void Events_from_the_engine_fill_the_guide_by_day_with_the_running_one_marked_and_the_channel_info()
        {
            AppStart.Start();
            Main.SetChannel(Tv(7, "News 24"), GraphID.Current());
            var rows = SendThree();

            Assert.Equal(rows, Guide());
            // The running event is the list's marked item.
            Assert.EndsWith(" Weather", ((EpgItem)((MyListView)VideoArea).MarkedItem).Caption);

            SwitchToGuide.ShowGuide(true);
            var shown = All(VideoArea).OfType<Label>().Where(l => l.IsVisible).Select(l => l.Text).ToList();
            Assert.Contains("Weather", shown);
            Assert.Contains("Rain later", shown);
            // 18 of Weather's 30 minutes remain (30 − 12).
            Assert.Contains("18 min", shown);
            // The next event is shown with its start time.
            Assert.Contains(At(18) + " Sport", shown);
            // 12 of 30 minutes have passed, which is 40 on the 0–100 scale.
            Assert.Equal(40, All(VideoArea).OfType<MyProgressBar>().Single().Value100);
        }

        [Fact]
        public void A_channel_without_events_shows_the_empty_guide_and_the_first_channel_its_events_again()
        {
            AppStart.Start();
            var news = Tv(7, "News 24");
            Main.SetChannel(news, GraphID.Current());
            var rows = SendThree();

            Main.SetChannel(Tv(8, "Music"), GraphID.Current());
            // The second channel got no events, so its guide has only the empty row.
            Assert.Equal(new[] { "No EPG events" }, Guide());
            Main.SetChannel(news, GraphID.Current());
            // Going back to the first channel brings its events back, so they are kept per
            // channel.
            Assert.Equal(rows, Guide());
        }

        [Fact]
        public void An_event_without_a_start_is_let_go()
        {
            AppStart.Start();
            Main.SetChannel(Tv(7, "News 24"), GraphID.Current());
            // The text has no start= field, so nothing is stored and the guide stays empty.
            StandIn_AddEpgEvent(0, "duration=1800;name=Weather");
            Assert.Equal(new[] { "No EPG events" }, Guide());
        }
    }
}
