/*
 * Starts the program with a playing channel and watches the periodic poll's effects through the
 * OSD views that are visible: the time-shift bar, a recording's row appearing and leaving, and the
 * OSD staying unchanged once the engine stops. The poll runs on its own timer, so the tests wait
 * with the shared WaitFor helper, limited to 2 s. Dispose clears the current channel and then
 * resets AppStart.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BaseEngine;
using BaseTypes;
using CPC.Engines;
using CPC.Engines.ProgEngine;
using Program.Tests.PlaybackEngines;
using Program.Tests.VideoPanels;
using Xamarin.Forms;
using Xunit;
using global::PriroRel.MyViews;

namespace Program.Tests.Start
{
    // The engine's start under Main and the program's one-second tick (the state poll, then the main window's OSD),
    // in the program as the start builds it: nothing here calls OnTimer or UpdatePlaybackInfo.
    public class TickTests : IDisposable
    {
        public void Dispose()
        {
            // The current channel is kept in a static store, so it is cleared before the next test
            // starts.
            CurrentChannelStore.Set(GraphID.Current(), null);
            AppStart.Reset();
        }

        // The program started, playing a channel; its graph.
        static Graph Play()
        {
            AppStart.Start();
            Main.SetChannel(new Channel { m_Caption = "News 24", m_RawParams = "freq=1", ChannelType = EChannelType.TV }, GraphID.Current());
            return Main.GetCurrentGraph();
        }

        // The OSD's views of a type that show (they and their parents visible).
        static IEnumerable<T> Shown<T>() where T : View
        {
            var root = AppStart.Window.FtvPanelsLayout._OsdParentPanel.Root2;
            // Walks up from each view to the OSD root; any invisible element on the way counts as
            // hidden, and the root itself is not checked.
            return VideoPanelsTests.Tree(root).OfType<T>().Where(v => { for (Element e = v; e != root; e = e.Parent) if (!((View)e).IsVisible) return false; return true; });
        }

        [Fact]
        public void After_start_the_engine_works_and_the_channel_info_shows_its_time_shift_bar()
        {
            Play();
            Assert.True(Main.IsProgEngineWorking);
            Assert.Single(Shown<BaseTimeShiftTrackBarView>());
        }

        [Fact]
        public void A_recording_comes_and_goes_in_the_record_row_and_the_traffic_archive_gets_the_poll()
        {
            var g = Play();
            // The recording's path shows as a label within 2 s, and stopping the recording removes
            // the label again.
            IEnginePlatformApi.g_EnginePlatformApi.EnAPI_Record_ThStart(g.ID, "/rec/News 24.ts", true, -1, 0, false);
            Assert.True(LibVLCEngineTests.WaitFor(() => Shown<Label>().Any(l => l.Text == "/rec/News 24.ts"), 2000));
            IEnginePlatformApi.g_EnginePlatformApi.EnAPI_Record_ThStop(g.ID, 1);
            Assert.True(LibVLCEngineTests.WaitFor(() => !Shown<Label>().Any(l => l.Text == "/rec/News 24.ts"), 2000));
            int slots;
            // The traffic archive holds data after the polls.
            Assert.NotNull(Tools.SpeedArchive.GetSpeedArchive(out slots));
        }

        [Fact]
        public void Mistake_with_the_engine_stopped_the_tick_goes_on_without_an_error_and_the_osd_stays()
        {
            AppStart.WithUiLog(log =>
            {
                Play();
                Main.Engines.ProgEngine.Engine_Stop();
                // Clock labels are left out because their text changes on every tick.
                Func<List<string>> texts = () => Shown<Label>().Where(l => !(l is ClockView)).Select(l => l.Text).ToList();
                var before = texts();
                // two polls: the first one's OSD step is done
                var poll = GraphPlaybackInfo.LastValue;
                // Each change of LastValue marks a new poll; waiting for two changes guarantees a
                // whole poll, with its OSD step, after the engine stopped.
                Assert.True(LibVLCEngineTests.WaitFor(() => GraphPlaybackInfo.LastValue != poll, 2000));
                poll = GraphPlaybackInfo.LastValue;
                Assert.True(LibVLCEngineTests.WaitFor(() => GraphPlaybackInfo.LastValue != poll, 2000));
                Assert.Equal(before, texts());
                // The log exists only once something has been written to it.
                Assert.DoesNotContain(File.Exists(log) ? File.ReadAllLines(log) : new string[0], l => l.Contains("Tick"));
            });
        }
    }
}
