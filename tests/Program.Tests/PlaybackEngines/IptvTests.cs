/*
 * Each test starts the program, sets channels through Main.SetChannel on the current graph and
 * checks which engine plays them, through the LibVLC player's state, the playback status events
 * and the video size events. URL channels point at a short tone file written into a per-test temp
 * folder, and PlayTone waits until the player is past half a second. The constructor subscribes
 * OnState and OnSize; Dispose resets the start and deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BaseEngine;
using BaseEngine.VideoSurface;
using BaseTypes;
using CPC.Engines;
using CPC.Engines.ProgEngine;
using PriroRel.PlaybackEngines;
using Program.Tests.Start;
using UIC.MultiChannel;
using Xamarin.Forms;
using Xunit;

namespace Program.Tests.PlaybackEngines
{
    // IPTV channels set through Main: the DVB engine stand-in hands their address to the LibVLC engine, as the platform's
    // playback settings give the way.
    public class IptvTests : IDisposable
    {
        readonly string _Dir = Path.Combine(Path.GetTempPath(), "progtv-iptv-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Filled from event handlers and locked here and where the tests read them.
        /// </summary>
        readonly List<ENetworkConnectionStatus> _States = new List<ENetworkConnectionStatus>();
        readonly List<string> _Sizes = new List<string>();

        public IptvTests()
        {
            Directory.CreateDirectory(_Dir);
            AppStart.Start();
            GraphStatus.OnPlaybackStatusChanged += OnState;
            EngineEvents.VideoSizeChanged += OnSize;
        }

        public void Dispose()
        {
            EngineEvents.VideoSizeChanged -= OnSize;
            AppStart.Reset();
            Directory.Delete(_Dir, true);
        }

        void OnState(ENetworkConnectionStatus s) { lock (_States) _States.Add(s); }
        void OnSize(GraphID g, int w, int h, Ratio r, bool b) { lock (_Sizes) _Sizes.Add($"{g.UnsafeID}:{w}x{h}"); }

        // A channel as the channel file gives it (number, name, tv/radio, address).
        static Channel Channel(int n, string address)
        {
            // The default DeviceID and the raw tab-separated line match what the DVB side is later
            // asked for.
            return new Channel { m_ID = new ChannelID(default(DeviceID), n), m_Caption = "Ch " + n, m_Url = address, m_RawParams = $"{n}\tCh {n}\ttv\t{address}" };
        }

        // A 4-s tone file the test writes.
        Channel Tone() => Channel(1, new Uri(LibVLCEngineTests.WriteWavAndSrt(_Dir)).AbsoluteUri);

        static IEnumerable<Element> All(Element e)
        {
            yield return e;
            foreach (var c in (e as Layout)?.Children ?? (e is ContentPage p ? new[] { p.Content } : Enumerable.Empty<Element>()))
                foreach (var d in All(c))
                    yield return d;
        }

        LibVLCEngine PlayTone(out GraphID g)
        {
            g = Main.SetChannel(Tone(), GraphID.Current());
            var engine = (LibVLCEngine)Main.Engines.GetEngineByIDOrCurrent(g);
            // Waits until the player has played more than 500 ms, so the engine is really playing
            // before the test goes on.
            Assert.True(LibVLCEngineTests.WaitFor(() => engine.Player.MediaPlayer?.Time > 500));
            return engine;
        }

        [Fact]
        public void UrlChannelPlaysOnTheLibVlcEngineInTheMainTvPanel()
        {
            GraphID g;
            var engine = PlayTone(out g);
            lock (_States)
            {
                Assert.Contains(ENetworkConnectionStatus.Preparing, _States);
                Assert.Contains(ENetworkConnectionStatus.Ready, _States);
            }
            long time = engine.Player.MediaPlayer.Time;
            // The time moving on again shows playback continues rather than stopping after start.
            Assert.True(LibVLCEngineTests.WaitFor(() => engine.Player.MediaPlayer.Time > time));
            var main = ProgTVMultiChannelManager._m.Panels[0];
            // Sharing the main panel's video window controller means the tone plays in the main tv
            // panel.
            Assert.Same(AppStart.Field(main, "_VideoWindowController"), AppStart.Field(engine.Player, "_VideoWindowController"));
            lock (_Sizes)
                Assert.Empty(_Sizes);
        }

        [Fact]
        public void DvbChannelSetNextPlaysOnTheDvbEngineAndStopsLibVlc()
        {
            GraphID g;
            var engine = PlayTone(out g);
            // The same graph is reused; the LibVLC player is released, and the DVB side receives
            // the raw line and reports one 720x576 size.
            Assert.Equal(g, Main.SetChannel(Channel(2, "freq=11766"), GraphID.Current()));
            Assert.Null(engine.Player.MediaPlayer);
            Assert.Equal("2\tCh 2\ttv\tfreq=11766", IEnginePlatformApi.g_EnginePlatformApi.EnAPI_Graph_GetChannel(g));
            lock (_Sizes)
                Assert.Equal(new[] { g.UnsafeID + ":720x576" }, _Sizes);
        }

        static Channel Played(LibVLCEngine engine) => ((PlayParams)AppStart.Field(engine.Player, "_LastPlayParams")).Channel;

        [Fact]
        public void EachUrlPlaysWithTheChannelOfItsGraph()
        {
            GraphID g;
            var engine = PlayTone(out g);
            // Same address, new channel object: the engine must play the new one, not keep the
            // old.
            Channel second = Channel(2, Played(engine).m_Url);
            Assert.Equal(g, Main.SetChannel(second, GraphID.Current()));
            Assert.Same(second, Played(engine));

            // a channel in a new window (a PiP graph); then the engine hands the first graph's url again
            Channel pip = Channel(3, second.m_Url);
            // The true flag opens the channel on a new graph, so a different GraphID comes back.
            Assert.NotEqual(g, Main.SetChannel(new SetChannelParams(new ChList.Node(ChList.Node.EType.tChannel, pip.m_Caption, pip), true)));
            DirectEngineApiBackApi.OnMPOpenUrl(g.UnsafeID, second.m_Url);
            // Even with the PiP graph on the same address, a URL opened for the first graph plays
            // with that graph's channel.
            Assert.Same(second, Played(engine));
        }

        // A platform that makes no player.
        class NoPlayers : CPC.PlatformDepended.IPlaybackEnginesCreator { }

        [Fact]
        public void UrlChannelWithoutAPlayerOfItsWayIsSetAndPlaysNothing()
        {
            // With a creator that makes no player, setting a URL channel still returns a valid
            // graph.
            CPC.PlatformDepended.EnginesCreator = new NoPlayers();
            var made = new List<string>();
            Main.OnCreatePlaybackEngine += (ok, way) => made.Add(way + " " + ok);
            GraphID g = Main.SetChannel(Tone(), GraphID.Current());
            Assert.False(g.IsInvalid);
            // The creation event reports the LIBVLC way as failed, and no engine is kept.
            Assert.Equal(new[] { "LIBVLC False" }, made);
            Assert.Empty(Main.Engines.SystemEngines());
        }

        [Fact]
        public void MissingFileEndsInTheErrorShownByTheChannelInfo()
        {
            Main.SetChannel(Channel(1, new Uri(Path.Combine(_Dir, "none.wav")).AbsoluteUri), GraphID.Current());
            // A missing file ends in ErrAll, and the channel info shows the error label in the
            // error colour with a retry label.
            Assert.True(LibVLCEngineTests.WaitFor(() => GraphStatus.LastStatus == ENetworkConnectionStatus.ErrAll));
            Assert.Contains(All(AppStart.Page).OfType<Label>(), l => l.Text == "Playback error" && l.TextColor.Equals(global::JalneRia.MyColors.ErrorColor) && l.IsVisible);
            Assert.Contains(All(AppStart.Page).OfType<Label>(), l => l.Text == "Try again" && l.IsVisible);
        }
    }
}
