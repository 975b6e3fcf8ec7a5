/*
 * Tests put the main window's playback panels, the TV panel and PiP tiles, on top of the started
 * program, with AppStart's DVB engine and with the real LibVLC engine. Each test sets channels or
 * plays y4m files written to a per-instance temp folder. It then reads the panels' private
 * controller, geometry and view fields through AppStart.Field. The checks cover zoom, aspect
 * ratio, the previous-picture cover, libVLC's scale, subtitle margins, the timeshift bar's drawing
 * and seeking, and PiP clicks. The constructor starts the program and makes sure a
 * ProgTVMultiChannelManager is subscribed to Main; Dispose removes all panels, stops engines and
 * puts the saved manager back before resetting.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using BaseEngine;
using BaseTypes;
using CPC.Engines;
using CPC.Engines.ProgEngine;
using PriroRel.PlaybackEngines;
using PriroRel.PlaybackUI;
using Program.Tests.PlaybackEngines;
using Program.Tests.Start;
using UIC.MultiChannel;
using Xamarin.Forms;
using Xunit;

namespace Program.Tests.PlaybackUI
{
    // The playback panels of the main window (the TV panel, PiP tiles) over the engine stand-in and LibVLC.
    public class PlaybackPanelTests : IDisposable
    {
        readonly string _Dir = Path.Combine(Path.GetTempPath(), "progtv-panel-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The manager as it was before the test, put back in Dispose whether or not the
        /// constructor replaced it.
        /// </summary>
        readonly ProgTVMultiChannelManager _SavedManager = ProgTVMultiChannelManager._m;
        LibVLCEngine _Engine;

        public PlaybackPanelTests()
        {
            Directory.CreateDirectory(_Dir);
            AppStart.Start();
            // the panels' manager listens to Main (a start's Reset drops what began listening after it)
            var listeners = (Delegate)typeof(Main).GetField("OnSetChannelOrFile", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // A new manager is made only when none of the event's subscribers is the saved
            // manager; with no subscribers at all the field reads null.
            if (listeners == null || Array.TrueForAll(listeners.GetInvocationList(), d => d.Target != _SavedManager))
                ProgTVMultiChannelManager._m = new ProgTVMultiChannelManager();
            Assert.True(Main.StartProgEngine());
        }

        public void Dispose()
        {
            // A copy of the list, since RemovePanel changes Panels while the loop runs.
            foreach (var p in new System.Collections.Generic.List<ProgTVMultiChannelManager.IPlaybackPanelBase>(ProgTVMultiChannelManager._m.Panels))
                ProgTVMultiChannelManager._m.RemovePanel(p);
            AppStart.StopEngines();
            ProgTVMultiChannelManager._m = _SavedManager;
            AppStart.Reset();
            Directory.Delete(_Dir, true);
        }

        // What WPF would do: the view and all inside it get the size.
        static void Place(View v, double x, double y, double w, double h)
        {
            // Children are placed at 0,0 with the parent's width and height, recursively, so
            // nested views all end up the size of the outer one.
            v.Layout(new Rectangle(x, y, w, h));
            if (v is Layout l)
                foreach (Element c in l.Children)
                    if (c is View cv)
                        Place(cv, 0, 0, w, h);
        }

        static Channel NewChannel(int n, string raw, int zoom = 0)
        {
            // The default DeviceID with number n; raw carries the engine's channel string, and
            // zoom carries the channel's own zoom, 0 unless given.
            return new Channel { m_ID = new ChannelID(default(DeviceID), n), m_RawParams = raw, m_Zoom = zoom };
        }

        /// <summary>
        /// Ratios and margins are compared as strings, so an assertion checks one value and prints
        /// it readably on failure.
        /// </summary>
        static string Text(Ratio r) { return r.X + ":" + r.Y; }
        static string Text(Thickness t) { return $"{t.Left},{t.Top},{t.Right},{t.Bottom}"; }

        /// <summary>
        /// The panel's geometry object, reached through its private video window controller.
        /// </summary>
        static VideoWindowGeo Geo(object panel) { return (VideoWindowGeo)AppStart.Field(AppStart.Field(panel, "_VideoWindowController"), "_VideoWindowGeo"); }

        string WriteY4m(int frames, string name = "v.y4m")
        {
            return LibVLCEngineTests.WriteY4m(_Dir, name, frames);
        }

        [Fact]
        public void DvbGraphInTheWindowKeepsRatioZoomAndCover()
        {
            var ch = NewChannel(1, "ch=1");
            // GraphID.Current() reuses the current graph; the returned ID is the one the panel is
            // created for.
            GraphID g = Main.SetChannel(ch, GraphID.Current());
            var panel = (TvPlaybackPanel)AppStart.Window.CreatePlaybackPanel(false);
            panel.Create(g, 0);
            // Creating the panel makes its geometry the global video window, bound to graph g.
            var geo = (VideoWindowGeo)Main.g_IVideoWindow;
            Assert.Same(Geo(panel), geo);
            Assert.Equal(g, geo.GraphID);

            geo.IVideoWindow_SetZoom(150);
            // Setting the same channel again on g resets the user zoom to 100 and the ratio to
            // 4:3.
            Main.SetChannel(ch, g);
            Assert.Equal("4:3", Text(geo.IVideoWindow_GetRatio()));
            Assert.Equal(100, geo.IVideoWindow_GetZoom());
            geo.IVideoWindow_SetZoom(150);
            // Invalid asks for a new graph, so the ID differs and the window's zoom of 150 stays.
            Assert.NotEqual(g, Main.SetChannel(NewChannel(2, "ch=2"), GraphID.Invalid()));
            Assert.Equal(150, geo.IVideoWindow_GetZoom());

            var cover = (HidePrevChannelPictureManager)AppStart.Field(panel, "_HidePrevChannelPictureManager");
            Assert.False(cover.IsCoverVisible);
            // A channel with its own zoom of 120 sets that zoom. The cover hides the old picture
            // until the player reports its first render through OnInitPlayer.
            panel.IBaseMultiChannelVideoWindow_OnSetChannel(NewChannel(3, "ch=3", 120), false);
            Assert.Equal(120, geo.IVideoWindow_GetZoom());
            Assert.True(cover.IsCoverVisible);
            cover.OnInitPlayer();
            geo.IVideoWindow_SetZoom(150);
            // The same channel again keeps the zoom the user set (150) and shows no cover.
            panel.IBaseMultiChannelVideoWindow_OnSetChannel(NewChannel(3, "ch=3", 120), false);
            Assert.Equal(150, geo.IVideoWindow_GetZoom());
            Assert.False(cover.IsCoverVisible);
            // The test expects a channel zoom of 1000 to leave the window at 100.
            panel.IBaseMultiChannelVideoWindow_OnSetChannel(NewChannel(4, "ch=4", 1000), false);
            Assert.Equal(100, geo.IVideoWindow_GetZoom());
            panel.Destroy();
        }

        // LibVLC plays a file from 1 s to its end in the main panel's window.
        [Fact]
        public void LibVlcPlaysAFileFromASecondToItsEnd()
        {
            var states = new System.Collections.Generic.List<ENetworkConnectionStatus>();
            var sizes = new System.Collections.Generic.List<string>();
            var inited = new ManualResetEventSlim();
            var finished = new ManualResetEventSlim();
            // The handlers hang on static events, so they are removed in finally; the lists are
            // locked because the events come from engine and pool threads.
            Action<ENetworkConnectionStatus> onState = s => { lock (states) states.Add(s); };
            // An entry such as "True:64x64" is the graph's IsMediaPlayer flag followed by the
            // reported video size.
            Action<GraphID, int, int, Ratio, bool> onSize = (g, w, h, r, b) => { lock (sizes) sizes.Add($"{g.IsMediaPlayer}:{w}x{h}"); };
            Action<GraphID> onInit = g => { if (g.IsMediaPlayer) inited.Set(); };
            Action<GraphID> onEnd = g => { if (g.IsMediaPlayer) finished.Set(); };
            GraphStatus.OnPlaybackStatusChanged += onState;
            BaseEngine.VideoSurface.EngineEvents.VideoSizeChanged += onSize;
            BaseEngine.VideoSurface.EngineEvents.InitRender += onInit;
            StaticEngineEvents.PlaybackFinished += onEnd;
            try
            {
                Main.SetChannel(NewChannel(1, "ch=1"), GraphID.Current());
                _Engine = (LibVLCEngine)Main.CreatePlaybackEngine(GraphID.Current(), EPlaybackEngineType.LIBVLC);
                // The 4-s file starts at 1 s, so Time must reach 1000 ms, and the end should come
                // well within the 10-s wait.
                Assert.True(_Engine.Player.Play(new PlayParams(null, WriteY4m(100)) { FileStartPosition = TimeSpan.FromSeconds(1) }));
                Assert.True(inited.Wait(5000));
                Assert.True(LibVLCEngineTests.WaitFor(() => { lock (sizes) return sizes.Contains("True:64x64"); }));
                Assert.True(LibVLCEngineTests.WaitFor(() => _Engine.Player.MediaPlayer.Time >= 1000));
                Assert.True(finished.Wait(10000));
                lock (states)
                {
                    Assert.Contains(ENetworkConnectionStatus.Preparing, states); // (posted to the pool: a first buffering may come before it)
                    Assert.Contains(ENetworkConnectionStatus.Ready, states);
                }
            }
            finally
            {
                GraphStatus.OnPlaybackStatusChanged -= onState;
                BaseEngine.VideoSurface.EngineEvents.VideoSizeChanged -= onSize;
                BaseEngine.VideoSurface.EngineEvents.InitRender -= onInit;
                StaticEngineEvents.PlaybackFinished -= onEnd;
            }
        }

        // The main TV panel (made by the first channel set) shows the LibVLC engine's 64x64 1:1 video in a 1280x720 place.
        [Fact]
        public void LibVlcVideoFitsTheMainPanelAndATile()
        {
            Main.SetChannel(NewChannel(1, "ch=1"), GraphID.Current());
            var main = (TvPlaybackPanel)ProgTVMultiChannelManager._m.Panels[0];
            _Engine = (LibVLCEngine)Main.CreatePlaybackEngine(GraphID.Current(), EPlaybackEngineType.LIBVLC);
            // The frame is laid out as a 1280x720 area, and the video view inside gets the same
            // size.
            Place((View)AppStart.Field(main, "_Frame"), 0, 0, 1280, 720);
            var view = (LibVLCVideoView)AppStart.Field(AppStart.Field(main, "_VideoWindowController"), "_VideoView");
            // No player is attached to the view until something plays.
            Assert.Null(view.MediaPlayer);

            Assert.True(_Engine.Player.Play(new PlayParams(null, WriteY4m(100))));
            // A 64x64 square video fitted to a 720-high area gives a scale of 720 / 64 = 11.25.
            Assert.True(LibVLCEngineTests.WaitFor(() => view.MediaPlayer != null && view.MediaPlayer.Scale == 11.25f), "" + view.MediaPlayer?.Scale);
            Assert.Same(view, AppStart.Field(AppStart.Field(main, "_VideoWindowController"), "_VideoView"));
            Assert.Same(_Engine.Player.MediaPlayer, view.MediaPlayer);
            // The 720x720 picture centred in 1280 leaves (1280 - 720) / 2 = 280 on each side, so
            // the subtitles sit over the picture.
            Assert.Equal("280,0,280,0", Text(main.SubtitlesView.Margin));

            var geo = (VideoWindowGeo)Main.g_IVideoWindow;
            geo.IVideoWindow_SetZoom(150);
            // Zoom 150 multiplies the scale, 11.25 * 1.5 = 16.875. The 1080x1080 picture then
            // overflows: (1280 - 1080) / 2 = 100 at the sides and (720 - 1080) / 2 = -180 at top
            // and bottom.
            Assert.Equal(16.875f, view.MediaPlayer.Scale);
            Assert.Equal("100,-180,100,-180", Text(main.SubtitlesView.Margin));
            geo.IVideoWindow_SetZoom(100);
            geo.IVideoWindow_SetRatioManual(new Ratio(2, 1));
            // A manual 2:1 ratio at zoom 100 fills the width as 1280x640, leaving (720 - 640) / 2
            // = 40 above and below.
            Assert.Equal("0,40,0,40", Text(main.SubtitlesView.Margin));

            // a tile takes the engine's window; the next play sizes its video (a second play reports the size too)
            Main.Engine_SetVideoPanelOfPlayer(GraphID.Current(), null);
            // A tile for the media-player graph, placed at 900,500 in a 320x180 area.
            var tile = (TvPlaybackPanel)ProgTVMultiChannelManager._m.AddPipPanel(AppStart.Window, GraphID.MediaPlayerGraphID());
            Place((View)AppStart.Field(tile, "_Frame"), 900, 500, 320, 180);
            Assert.True(_Engine.Player.Play(new PlayParams(null, WriteY4m(100, "w.y4m"))));
            var tileView = (LibVLCVideoView)AppStart.Field(AppStart.Field(tile, "_VideoWindowController"), "_VideoView");
            // The tile's 180-high area gives a scale of 180 / 64 = 2.8125.
            Assert.True(LibVLCEngineTests.WaitFor(() => tileView.MediaPlayer != null && tileView.MediaPlayer.Scale == 2.8125f), "" + tileView.MediaPlayer?.Scale);
            // The 180-wide picture centred in 320 leaves 70 on each side.
            Assert.Equal("70,0,70,0", Text(tile.SubtitlesView.Margin));
            Geo(tile).IVideoWindow_SetZoom(150);
            // The test expects the tile's geometry zoom to leave libVLC's scale unchanged.
            Assert.Equal(2.8125f, tileView.MediaPlayer.Scale);
        }

        [Fact]
        public void EngineSubtitlesReachTheTvPanelAndTheDvbPlayerPauses()
        {
            GraphID g = Main.SetChannel(NewChannel(1, "ch=1"), GraphID.Current());
            var main = (TvPlaybackPanel)ProgTVMultiChannelManager._m.Panels[0];
            // The engine's text subtitles are routed by the graph's raw ID to the TV panel showing
            // that graph; an empty string clears the lines.
            DirectEngineApiBackApi.OnTextSubtitles(g.UnsafeID, "Hello");
            Assert.Equal("Hello", AppStart.Field(main.SubtitlesView, "_Lines"));
            DirectEngineApiBackApi.OnTextSubtitles(g.UnsafeID, "");
            Assert.Equal("", AppStart.Field(main.SubtitlesView, "_Lines"));

            // the DVB graph's player (Win32PlaybackEnginesCreator's)
            var api = IEnginePlatformApi.g_EnginePlatformApi;
            // On the DVB graph Engine_Pause toggles: the first call pauses and the second resumes,
            // as IsPaused shows.
            Assert.True(Main.Engines.ProgEngine.Engine_Pause(g));
            Assert.True(api.EnAPI_Graph_IsPaused(g));
            Assert.True(Main.Engines.ProgEngine.Engine_Pause(g));
            Assert.False(api.EnAPI_Graph_IsPaused(g));
            bool possible;
            // An equalizer object is returned even though the out flag says it cannot be used
            // here.
            Assert.NotNull(Main.GetEqualizer(false, out possible));
            Assert.False(possible);
        }

        // The channel info's timeshift bar over the LibVLC engine playing a 61-s file; a 400x40 bar (padding 12).
        [Fact]
        public void TimeShiftBarFollowsAndSeeksTheLibVlcEngine()
        {
            _Engine = (LibVLCEngine)Main.CreatePlaybackEngine(GraphID.Current(), EPlaybackEngineType.LIBVLC);
            Assert.True(_Engine.Player.Play(new PlayParams(null, WriteY4m(61 * 25))));
            Graph graph = Main.GetCurrentGraph();
            // Waits up to 8 s for the file to be seekable and past 3 s, so the bar has a cursor
            // inside the buffer.
            Assert.True(LibVLCEngineTests.WaitFor(() => graph.GetTimeShiftStatus().m_Type == EPlaybackType.Seek && _Engine.Player.MediaPlayer.Time > 3000, 8000), "" + _Engine.Player.MediaPlayer.Time);

            var bar = new global::PriroRel.MyViews.BaseTimeShiftTrackBarView(AppStart.Window, true);
            SkiaSharp.SKBitmap shot = null;
            // The Layout call below triggers the paint, and the handler keeps a snapshot of the
            // drawn surface to read pixels from.
            bar.PaintSurface += (s, e) => shot = SkiaSharp.SKBitmap.FromImage(e.Surface.Snapshot());
            TimeShiftStatus tss = graph.GetTimeShiftStatus();
            bar.Layout(new Rectangle(0, 0, 400, 40));
            // the frame's lines over the buffer's fill, nothing outside
            byte fill = shot.GetPixel(200, 20).Alpha;
            // The buffer's fill is half-transparent, neither empty nor opaque.
            Assert.InRange(fill, 1, 254);
            // The padding around the frame (x 5 and 395, y 5 and 35) stays fully transparent.
            Assert.Equal(0, shot.GetPixel(5, 20).Alpha + shot.GetPixel(395, 20).Alpha + shot.GetPixel(200, 5).Alpha + shot.GetPixel(200, 35).Alpha);
            // The frame's lines are drawn more opaque than the fill under them.
            Assert.All(new[] { shot.GetPixel(12, 20), shot.GetPixel(387, 20), shot.GetPixel(200, 10), shot.GetPixel(200, 30) }, c => Assert.True(c.Alpha > fill));
            // The cursor's x is 12 px of padding plus 375 px scaled by the viewed time over the
            // 61-s span; at 30.5 s that is 12 + 187.5 = 199.5.
            int cursor = (int)(12 + 375 * (tss.m_UtcViewTime - tss.m_UtcBeginTime).TotalSeconds / 61);
            var cursorColor = global::PriroRel.MyViews.Skia.MySkia.ToSkColor(global::JalneRia.MyColors.TsCursorNormalColor);
            Assert.Equal(cursorColor, shot.GetPixel(cursor, 20));
            // Ten pixels right of the cursor the colour already differs, so the cursor is a thin
            // line at that x.
            Assert.NotEqual(cursorColor, shot.GetPixel(cursor + 10, 20));

            // a touch released at the middle seeks there (then the WPF tooltip, whose assembly isn't here)
            var up = new SkiaSharp.Views.Forms.SKTouchEventArgs(1, SkiaSharp.Views.Forms.SKTouchAction.Released, SkiaSharp.Views.Forms.SKMouseButton.Left,
                SkiaSharp.Views.Forms.SKTouchDeviceType.Mouse, new SkiaSharp.SKPoint(12 + 375 / 2f, 20), false);
            // A release at the bar's middle, 12 + 187.5 px.
            try { ((SkiaSharp.Views.Forms.ISKCanvasViewController)bar).OnTouch(up); } catch (System.IO.FileNotFoundException) { }
            // The middle of a 61-s span is 30.5 s, so Time should settle near 30500 ms.
            Assert.True(LibVLCEngineTests.WaitFor(() => Math.Abs(_Engine.Player.MediaPlayer.Time - 30500) < 1500), "" + _Engine.Player.MediaPlayer.Time);
        }

        [Fact]
        public void PipTileSelectsItsGraphOrStopsIt()
        {
            var api = IEnginePlatformApi.g_EnginePlatformApi;
            GraphID g1 = Main.SetChannel(NewChannel(1, "ch=1"), GraphID.Current());
            // Invalid makes a second graph for channel 2, which the tile then shows.
            GraphID g2 = Main.SetChannel(NewChannel(2, "ch=2"), GraphID.Invalid());
            var main = ProgTVMultiChannelManager._m.Panels[0];
            var tile = ProgTVMultiChannelManager._m.AddPipPanel(AppStart.Window, g2);
            var frame = (View)AppStart.Field(tile, "_Frame");
            // The tile covers 900..1220 by 500..680 in window coordinates.
            Place(frame, 900, 500, 320, 180);

            // With g1 selected, a tap on the tile's frame makes g2 current, so the current graph
            // plays ch=2.
            Assert.True(api.EnAPI_Graph_Select(g1));
            ((TapGestureRecognizer)frame.GestureRecognizers[0]).Command.Execute(null);
            Assert.Equal("ch=2", api.EnAPI_Graph_GetChannel(GraphID.Current()));
            Assert.True(api.EnAPI_Graph_Select(g1));
            // 1000,600 lies inside the tile and selects its graph. 100,100 is outside every tile,
            // and the main panel is not a PiP, so neither takes the click.
            Assert.True(ProgTVMultiChannelManager._m.TryPipWindowClick(1000, 600, false));
            Assert.Equal("ch=2", api.EnAPI_Graph_GetChannel(GraphID.Current()));
            Assert.False(ProgTVMultiChannelManager._m.TryPipWindowClick(100, 100, false));
            Assert.False(main.TryPipWindowClick(1000, 600, false));

            // with context menus the long click is theirs
            Assert.True(tile.TryPipWindowClick(1000, 600, true));
            // The long click is accepted but opens no dialog while context menus are possible.
            Assert.Null(global::PriroRel.PopupDialogs.PopupDialogsManager.IsAnyDialogOpened());
            CPC.Customization.GlobalUI.bPossibleContextMenu = false;
            // With context menus off, the long click opens the tile's dialog, whose first button
            // is Stop.
            Assert.True(tile.TryPipWindowClick(1000, 600, true));
            var dlg = global::PriroRel.PopupDialogs.PopupDialogsManager.IsAnyDialogOpened();
            var stop = (global::PriroRel.MyViews.TextButtonView)((Layout)AppStart.Field(dlg, "_Frame")).Children[0];
            Assert.Equal("Stop", stop.Text);
            // Stop clears g2's channel and leaves g1 playing ch=1.
            stop._FormsMyControlHelper.CallClick2();
            Assert.Null(api.EnAPI_Graph_GetChannel(g2));
            Assert.Equal("ch=1", api.EnAPI_Graph_GetChannel(g1));
        }
    }
}
