/*
 * Tests drive the LibVLC playback engine end to end. Each test builds an engine through
 * Main.CreatePlaybackEngine and plays small y4m or WAV files written into a per-instance temp
 * folder, or served over a local HttpListener. It then checks the state stream, volume, seeking,
 * tracks and output device through both the program's Graph API and libVLC's own MediaPlayer. The
 * constructor installs the platform sync and the engines creator and subscribes OnState, which
 * collects the states under a lock because they arrive from other threads; Dispose undoes all of
 * it and deletes the folder. WaitFor and the two file writers are internal static so the panel
 * tests reuse them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using BaseEngine;
using BaseEngine.VideoSurface;
using BaseTypes;
using CPC.Engines;
using CPC.Engines.Settings;
using PriroRel.PlaybackEngines;
using PriroRel.PlatformDependedCode;
using ProgDVBPlatformDependedCode;
using Xunit;

namespace Program.Tests.PlaybackEngines
{
    // The LibVLC engine as the platform's engine chooser makes it and the program drives its player, on files the tests write.
    public class LibVLCEngineTests : IDisposable
    {
        /// <summary>
        /// A new GUID per test instance keeps runs that overlap from sharing or deleting each
        /// other's files.
        /// </summary>
        readonly string _Dir = Path.Combine(Path.GetTempPath(), "progtv-vlc-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Every status raised through GraphStatus while the test runs; it is written from engine
        /// threads, so the writer and every reader lock it.
        /// </summary>
        readonly List<ENetworkConnectionStatus> _States = new List<ENetworkConnectionStatus>();
        /// <summary>
        /// Set by Create or directly by a test; Dispose stops it unless it is one of the system
        /// engines, which StopEngines handles.
        /// </summary>
        LibVLCEngine _Engine;

        public LibVLCEngineTests()
        {
            Directory.CreateDirectory(_Dir);
            // Both must be in place before Create, since the engine is made through the platform's
            // engines creator; Dispose sets them back to null.
            CPC.PlatformDepended.Sync = new WpfSync();
            CPC.PlatformDepended.EnginesCreator = new Win32PlaybackEnginesCreator();
            GraphStatus.OnPlaybackStatusChanged += OnState;
        }

        public void Dispose()
        {
            GraphStatus.OnPlaybackStatusChanged -= OnState;
            // StopEngines below stops the system engines, so only an engine outside that list is
            // stopped here; the null-conditional covers tests that never made one.
            if (!Main.Engines.SystemEngines().Contains(_Engine))
                _Engine?.Engine_Stop();
            Start.AppStart.StopEngines();
            CPC.PlatformDepended.EnginesCreator = null;
            CPC.PlatformDepended.Sync = null;
            // Resets the device that TheAudioDeviceChosenIsTheOutput picks, so later engines open
            // the default output.
            EnginesSettings.LibVlc.AudioDevice = "";
            Directory.Delete(_Dir, true);
        }

        void OnState(ENetworkConnectionStatus s)
        {
            lock (_States) _States.Add(s);
        }

        /// <summary>
        /// Throws NullReferenceException until Create or a test has set _Engine.
        /// </summary>
        LibVLCPlayerImp Player { get { return _Engine.Player; } }

        internal static bool WaitFor(Func<bool> cond, int ms = 5000)
        {
            // Polls every 20 ms for at most ms / 20 rounds, then checks once more, so the result
            // reflects the condition at the deadline; the default 5000 ms gives 250 rounds, and ms
            // under 20 gives a single check.
            for (int i = 0; i < ms / 20 && !cond(); i++)
                Thread.Sleep(20);
            return cond();
        }

        // A 64x64 y4m of 25 frames a second.
        internal static string WriteY4m(string dir, string name, int frames)
        {
            string path = Path.Combine(dir, name);
            // One 4:2:0 frame is 64*64 luma bytes plus two quarter-size chroma planes: 4096 + 1024
            // + 1024 = 6144 bytes, all zero.
            var frame = new byte[64 * 64 * 3 / 2];
            using (var f = File.Create(path))
            {
                var header = Encoding.ASCII.GetBytes("YUV4MPEG2 W64 H64 F25:1 A1:1 C420jpeg\n");
                f.Write(header, 0, header.Length);
                var fh = Encoding.ASCII.GetBytes("FRAME\n");
                // Each frame is a FRAME marker line followed by the raw planes, so 100 frames play
                // for 4 s and 61 * 25 frames play for 61 s.
                for (int i = 0; i < frames; i++)
                {
                    f.Write(fh, 0, fh.Length);
                    f.Write(frame, 0, frame.Length);
                }
            }
            return path;
        }

        // A 4-s mono WAV with a same-name .srt beside it.
        internal static string WriteWavAndSrt(string dir)
        {
            string path = Path.Combine(dir, "a.wav");
            // 8000 samples a second at 2 bytes a sample for 4 seconds gives 64000 bytes of
            // silence.
            int data = 8000 * 2 * 4;
            using (var w = new BinaryWriter(File.Create(path)))
            {
                // The RIFF size counts everything after its own field: the 4-byte WAVE tag, the
                // 24-byte fmt chunk and the 8-byte data header make 36, plus the samples.
                w.Write(Encoding.ASCII.GetBytes("RIFF")); w.Write(36 + data); w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
                // A 16-byte fmt chunk: PCM (1), one channel, 8000 Hz, 16000 bytes a second (8000 *
                // 2), block align 2 and 16 bits a sample.
                w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(8000); w.Write(16000); w.Write((short)2); w.Write((short)16);
                w.Write(Encoding.ASCII.GetBytes("data")); w.Write(data); w.Write(new byte[data]);
            }
            // Shares the WAV's base name so libVLC can pick it up as a subtitle track; its one cue
            // covers the whole 4 s.
            File.WriteAllText(Path.Combine(dir, "a.srt"), "1\n00:00:00,000 --> 00:00:04,000\nHello\n");
            return path;
        }

        LibVLCEngine Create(GraphID g)
        {
            // The cast throws if the engine made for LIBVLC is of another type.
            _Engine = (LibVLCEngine)Main.CreatePlaybackEngine(g, EPlaybackEngineType.LIBVLC);
            return _Engine;
        }

        void PlayAndWaitReady(string url, string ua = null)
        {
            Assert.True(Player.Play(new PlayParams(null, url) { UserAgent = ua }));
            // Ready may arrive before or after other states, so the test waits on the collected
            // list rather than the latest value; the next wait makes sure playback has actually
            // moved past zero.
            Assert.True(WaitFor(() => { lock (_States) return _States.Contains(ENetworkConnectionStatus.Ready); }));
            Assert.True(WaitFor(() => Player.MediaPlayer.Time > 0));
        }

        [Fact]
        public void PlaysOverHttpWithTheUserAgentAndAMissingFileFails()
        {
            string y4m = WriteY4m(_Dir, "v.y4m", 100);
            // A random port in 20000..59999 for the local server.
            int port = new Random().Next(20000, 60000);
            string agent = null;
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            var bytes = File.ReadAllBytes(y4m);
            // The server answers every request with the whole y4m and keeps the last User-Agent.
            // The inner catch keeps it serving when a client drops mid-write, and the outer one
            // ends the thread once listener.Close makes GetContext throw.
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        var ctx = listener.GetContext();
                        agent = ctx.Request.UserAgent;
                        ctx.Response.ContentLength64 = bytes.Length;
                        try { ctx.Response.OutputStream.Write(bytes, 0, bytes.Length); ctx.Response.Close(); }
                        catch (Exception) { }
                    }
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
            try
            {
                Create(GraphID.Current());
                string url = $"http://127.0.0.1:{port}/v.y4m";
                PlayAndWaitReady(url, "Test UA");
                // The engine passed PlayParams.UserAgent through as the request's User-Agent
                // header.
                Assert.Equal("Test UA", agent);
                RecordPossibility rp = _Engine.GetRecordPossibility();
                // The record possibility reports the played URL and takes the extension from its
                // path.
                Assert.Equal(url, rp.m_ClipUrl);
                Assert.Equal(".y4m", rp.m_ClipExt);
            }
            finally
            {
                listener.Close();
            }

            // Cleared so the FastError awaited below comes from this play and not from the HTTP
            // one.
            lock (_States) _States.Clear();
            // Play returns true for a missing file; the failure shows only in the later FastError
            // state.
            Assert.True(Player.Play(new PlayParams(null, Path.Combine(_Dir, "none.y4m"))));
            Assert.True(WaitFor(() => { lock (_States) return _States.Contains(ENetworkConnectionStatus.FastError); }));
        }

        [Fact]
        public void VolumeAndMuteReachThePlayer()
        {
            Create(GraphID.Current());
            Player.SetVolume(0.3f, 0.5f);
            PlayAndWaitReady(WriteWavAndSrt(_Dir));
            // SetVolume(0.3f, 0.5f) shows on libVLC's 0..100 scale as 50; mute takes it to 0 and
            // unmute back to 50.
            Assert.True(WaitFor(() => Player.MediaPlayer.Volume == 50));
            Player.DoMute(true);
            Assert.True(WaitFor(() => Player.MediaPlayer.Volume == 0));
            Player.DoMute(false);
            Assert.True(WaitFor(() => Player.MediaPlayer.Volume == 50));

            // a volume libvlc rounds is set once, not again at each change it reports
            int changes = 0;
            Player.MediaPlayer.VolumeChanged += (s, e) => Interlocked.Increment(ref changes);
            // 0.555 lands at 55 on libVLC's scale. Fewer than 10 VolumeChanged events in a second
            // shows the engine does not keep re-setting the value.
            Player.SetVolume(0.555f, 0.555f);
            Thread.Sleep(1000);
            Assert.Equal(55, Player.MediaPlayer.Volume);
            Assert.True(changes < 10, changes + " volume changes");
        }

        [Fact]
        public void PausesAndSeeksAndTellsTheTimeShift()
        {
            Create(GraphID.Current());
            Graph graph = Main.GetGraph(GraphID.MediaPlayerGraphID());
            // With nothing playing yet, pausing leaves the player unpaused and a seek on the
            // media-player graph returns false.
            Player.DoPause();
            Assert.False(Player.IsPaused());
            Assert.False(graph.NavChangePosition(TimeSpan.FromSeconds(30), false));

            PlayAndWaitReady(WriteY4m(_Dir, "long.y4m", 61 * 25));
            // A 61-s file makes the graph report Seek, with a window spanning the whole file.
            Assert.True(WaitFor(() => graph.GetTimeShiftStatus().m_Type == EPlaybackType.Seek));
            TimeShiftStatus tss = graph.GetTimeShiftStatus();
            Assert.Equal(TimeSpan.FromSeconds(61), tss.m_UtcEndTime - tss.m_UtcBeginTime);
            // false means an absolute position, 30 s, so Time comes near 30000 ms; the next call
            // with true is relative, 30 + 10 = 40 s.
            Assert.True(graph.NavChangePosition(TimeSpan.FromSeconds(30), false));
            Assert.True(WaitFor(() => Math.Abs(Player.MediaPlayer.Time - 30000) < 1500), "" + Player.MediaPlayer.Time);
            Assert.True(graph.NavChangePosition(TimeSpan.FromSeconds(10), true));
            Assert.True(WaitFor(() => Math.Abs(Player.MediaPlayer.Time - 40000) < 1500), "" + Player.MediaPlayer.Time);

            Player.DoPause();
            Assert.True(Player.IsPaused());
            Assert.True(WaitFor(() => Player.MediaPlayer.State == LibVLCSharp.Shared.VLCState.Paused));
            // DoPause on a paused player keeps it paused rather than toggling; only DoPlay
            // resumes.
            Player.DoPause();
            Assert.True(Player.IsPaused());
            Player.DoPlay();
            Assert.False(Player.IsPaused());
            Assert.True(WaitFor(() => Player.MediaPlayer.State == LibVLCSharp.Shared.VLCState.Playing));

            // The test expects a 4-s file to be reported as Live rather than Seek.
            PlayAndWaitReady(WriteY4m(_Dir, "short.y4m", 100));
            Assert.Equal(EPlaybackType.Live, graph.GetTimeShiftStatus().m_Type);
        }

        [Fact]
        public void TracksSubtitlesAndMediaInfo()
        {
            Create(GraphID.Current());
            Graph graph = Main.GetGraph(GraphID.MediaPlayerGraphID());
            int current;
            // Before anything plays there are no tracks and the current index is -1.
            Assert.Empty(graph.GetTracks(true, out current));
            Assert.Equal(-1, current);

            PlayAndWaitReady(WriteWavAndSrt(_Dir));
            // The sidecar .srt must be loaded before the counts settle, hence the wait on both.
            Assert.True(WaitFor(() => graph.GetMediaProperties(true).m_AudioStreams == 1 && graph.GetTracks(false, out current).Count == 1));
            Assert.Single(graph.GetTracks(true, out current));
            Assert.Equal(0, current);
            // A subtitle track is on; SetTrack(null) turns it off, which libVLC reports as Spu -1.
            Assert.True(Player.MediaPlayer.Spu >= 0);
            graph.SetTrack(null);
            Assert.Equal(-1, Player.MediaPlayer.Spu);

            PlayAndWaitReady(WriteY4m(_Dir, "v.y4m", 100));
            MediaProperties mp = graph.GetMediaProperties(true);
            // The y4m header's width, height and 25:1 rate come back through the media properties.
            Assert.Equal("64x64 25", $"{mp.m_Width}x{mp.m_Height} {mp.m_FrameRate}");
        }

        [Fact]
        public void TheAudioDeviceChosenIsTheOutput()
        {
            var devices = new global::CommonAllPlayers.LibVlcPlayer.LibVlcPlatformDepended().LibVlc_GetAudioDevices();
            Assert.NotEmpty(devices);
            // The first device that is not "default", so the check below can tell a chosen device
            // from the default one.
            EnginesSettings.LibVlc.AudioDevice = new List<string>(devices.Keys).Find(d => d != "default");
            Create(GraphID.Current());
            PlayAndWaitReady(WriteY4m(_Dir, "v.y4m", 100));
            Assert.Equal(EnginesSettings.LibVlc.AudioDevice, Player.MediaPlayer.OutputDevice);
        }

        [Fact]
        public void TheChooserMakesTheEngineOfAType()
        {
            var creator = new Win32PlaybackEnginesCreator();
            string error = null;
            // Built straight from a creator rather than through Main. The LIBVLC engine's graph
            // reports IsMediaPlayer, and this creator returns null for DirectShow.
            _Engine = (LibVLCEngine)creator.Engines_CreatePlaybackEngine(new GraphID(5), EPlaybackEngineType.LIBVLC, ref error);
            Assert.True(_Engine.Engine_GraphID.IsMediaPlayer);
            Assert.Null(creator.Engines_CreatePlaybackEngine(new GraphID(5), EPlaybackEngineType.DirectShow, ref error));
        }
    }
}
