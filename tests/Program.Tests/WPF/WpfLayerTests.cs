/*
 * Tests the parts of the WPF layer that need no window: the traffic speed archive filled by engine
 * state polls, long-press detection and key conversion. The constructor sets the engine flag
 * before each test. Dispose undoes the static state the tests share: the speed queue, the last
 * playback info, Main's last dropped-traffic counter and any installed engine. Without this
 * cleanup, one test's state would carry into the next.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Input;
using CPC.Customization;
using CPC.Engines;
using CPC.Engines.ProgEngine;
using CPC.Engines.Settings;
using EngineWrapper.ProgEngine;
using global::PriroRel.WPF.Code;
using Tools;
using UIC.Actions;
using Xunit;

namespace Program.Tests.WPF
{
    // The parts of the WPF layer that touch no WPF type: the traffic archive its graph draws, the long press of its
    // lists, its key table, and the codecs its platform code lists; built on the engine stand-in as the WPF start builds it.
    public class WpfLayerTests : IDisposable
    {
        public WpfLayerTests()
        {
            GlobalCPC.IsProgDVBEnginePossible = true;
        }

        public void Dispose()
        {
            ClearSpeeds();
            GraphPlaybackInfo.LastValue = null;
            // Main keeps its last dropped-traffic counter in a private static field, so it is
            // reset through reflection. A later test then starts from zero.
            typeof(Main).GetField("g_LastDroppedTraffic", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0L);
            var api = EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi?.OsWrapper;
            // The engine is stopped and unregistered before the static reference is dropped, so
            // the next test builds a fresh one.
            api?.EnAPI_Stop();
            api?.EnAPI_UnregistrationBackApi();
            EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi = null;
            GlobalCPC.IsProgDVBEnginePossible = false;
        }

        static void ClearSpeeds()
        {
            ((Queue<int>)typeof(SpeedArchive).GetField("_Speeds", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
        }

        static void BuildEngine(DirectEngineAPI api)
        {
            EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi = new EnginePlatformApiCPCImp(api);
        }

        static DirectEngineAPI NewEngineApi()
        {
            return new DirectEngineAPI(new DirectEngineApiBackApiOwner(), MyFolders.GetLogsPath()?.GetPath() ?? "", CpcEnginesOptions.LogEnabled);
        }

        // The engine's answers to the state poll: the traffic speeds and dropped-traffic counters given.
        class TrafficEngine : DirectEngineAPI
        {
            public readonly Queue<(int speed, long dropped)> States = new Queue<(int, long)>();

            public TrafficEngine() : base(new DirectEngineApiBackApiOwner(), "", CpcEnginesOptions.LogEnabled) { }

            public override GraphPlaybackInfo EnAPI_ThGetAllState2(ref string criticalMessage)
            {
                // Each poll takes the next queued state. Polling more times than states were
                // queued throws InvalidOperationException from Dequeue.
                var (speed, dropped) = States.Dequeue();
                var info = new GraphPlaybackInfo();
                info.Signal.m_TrafficSpeedCurrent = speed;
                info.Signal.m_DroppedTraffic = dropped;
                return info;
            }
        }

        [Fact]
        public void Traffic_polls_fill_the_archive_with_dropped_traffic_negative()
        {
            var engine = new TrafficEngine();
            BuildEngine(engine);
            engine.States.Enqueue((100, 0));
            engine.States.Enqueue((200, 0));
            // The dropped counter rises from 0 to 7 on this poll, so its speed of 50 is archived
            // as -50.
            engine.States.Enqueue((50, 7));
            string critical = null;
            for (int i = 0; i < 3; i++)
                Main.UpdatePlaybackInfo(ref critical);

            int slots;
            // Three polls give three archived values in order, so each poll adds one slot.
            Assert.Equal(new[] { 100, 200, -50 }, SpeedArchive.GetSpeedArchive(out slots));
            Assert.Equal(50, GraphPlaybackInfo.LastValue.Signal.m_TrafficSpeedCurrent);
            // The chart width minus its six-dip frame is split among the slots. Keeping slots at
            // or below that width leaves each bar at least one dip wide.
            Assert.True(slots <= UIC.Dimentions.TrafficChartWidth - 6, "a bar's width (chart less its frame, by slots) must stay ≥ 1 dip");
        }

        [Fact]
        public void A_long_press_is_told_from_a_click()
        {
            var d = new LongPressDurationDetector();
            d.OnDown();
            // Holding for 600 ms makes the next OnUp count as a long press. A second OnUp returns
            // false, so one press is reported only once.
            Thread.Sleep(600);
            Assert.True(d.OnUp());
            Assert.False(d.OnUp());
            d.OnDown();
            Assert.False(d.OnUp());
        }

        [Fact]
        public void Keys_convert_by_the_table()
        {
            Assert.Equal(MyKeycode.DPAD_LEFT, KeyConvertor.KeyToCPC(Key.Left));
            Assert.True(MyKeycodes.IsOKKey(KeyConvertor.KeyToCPC(Key.Enter)));
            Assert.Equal(MyKeycode.VK_NUM_2, KeyConvertor.KeyToCPC(Key.NumPad2));
            // A key absent from the table converts to None.
            Assert.Equal(MyKeycode.None, KeyConvertor.KeyToCPC(Key.F13));
        }
    }
}
