using System;
using System.Collections.Generic;
using BaseEngine;
using BaseTypes;
using CPC.Engines.ProgEngine;
using CPC.Engines.Settings;
using CPC.Engines.SystemPlayers;

namespace CPC.Engines
{
    // The playback engines of a program: the DVB engine's graphs and the system players the platform makes, each on its graph.
    public class PlaybackEngines
    {
        /// <summary>
        /// Keyed by UnsafeID. One engine can sit under two keys: the graph it was made for and its
        /// own graph.
        /// </summary>
        private readonly Dictionary<int, IBaseEngine> _SystemEngines = new Dictionary<int, IBaseEngine>();

        public readonly ProgEngine.ProgEngine ProgEngine = new ProgEngine.ProgEngine();

        internal void Add(GraphID graphID, IBaseEngine engine)
        {
            lock (_SystemEngines)
            {
                _SystemEngines[graphID.UnsafeID] = engine;
                _SystemEngines[engine.Engine_GraphID.UnsafeID] = engine;
            }
        }

        internal void Remove(GraphID graphID)
        {
            // Only this key goes; the engine stays under any other key it has.
            lock (_SystemEngines)
                _SystemEngines.Remove(graphID.UnsafeID);
        }

        internal List<IBaseEngine> SystemEngines()
        {
            // The HashSet lists an engine with two keys once; the copy lets callers loop without
            // holding the lock.
            lock (_SystemEngines)
                return new List<IBaseEngine>(new HashSet<IBaseEngine>(_SystemEngines.Values));
        }

        // The system engine made for a graph (or playing on it), else the DVB engine when it has the graph (any for Current()), else null.
        public IBaseEngine GetEngineByIDOrCurrent(GraphID id)
        {
            lock (_SystemEngines)
            {
                IBaseEngine e;
                // Only the dictionary lookup is locked; HasGraph is asked outside the lock.
                if (_SystemEngines.TryGetValue(id.UnsafeID, out e))
                    return e;
            }
            return ProgEngine.HasGraph(id) ? ProgEngine : null;
        }
    }

    // The program's playback: sets channels through the DVB engine (keeping them for CurrentChannelStore), keeps the engines
    // the platform makes, hands the video windows to the engines' players, and gives the equalizer.
    public static class Main
    {
        // The main video window (VideoWindowGeo of the main playback panel).
        public static IVideoWindow g_IVideoWindow;

        public static readonly PlaybackEngines Engines = new PlaybackEngines();

        // The video is played outside the program (its own window): no video window, no volume.
        public static bool IsExternalPlayer = false;

        public static event Action<Channel, string, ESetChildChannelMode> OnSetChannelOrFile;
        public static event Action<bool, EPlaybackEngineType> OnCreatePlaybackEngine;

        private static readonly Dictionary<int, IVideoWindowController> _VideoPanels = new Dictionary<int, IVideoWindowController>();
        private static int _SetChannelCounter;
        private static bool _bProgEngineStarted;

        public static bool IsProgEngineWorking { get { return _bProgEngineStarted; } }

        static Main()
        {
            // Subscribed once, on the first use of Main.
            BaseEngine.VideoSurface.EngineEvents.VideoSizeChanged += OnVideoSize;
        }

        // The DVB graphs keep their video's size and ratio as media properties.
        private static void OnVideoSize(GraphID graphID, int width, int height, Ratio ratio, bool notPossibleDoubleResize)
        {
            // Media player graphs, and graphs the DVB engine doesn't have, are left alone.
            if (graphID.IsMediaPlayer || !Engines.ProgEngine.HasGraph(graphID))
                return;
            Graph g = Engines.ProgEngine.GetGraph(graphID);
            // A graph without media properties yet gets new ones.
            var mp = g._MediaProperties ?? new MediaProperties();
            mp.m_Width = width;
            mp.m_Height = height;
            mp.m_StreamRatio = ratio;
            g._MediaProperties = mp;
        }

        // Starts the DVB engine once: preinit (with the config folder when given, else the bridge's own), then start.
        public static bool StartProgEngine(string configPath = null)
        {
            var api = IEnginePlatformApi.g_EnginePlatformApi;
            // Once started, later calls return true without a new preinit. With no platform API
            // the result is false. A failed start leaves the flag false, so the next call preinits
            // and tries again.
            if (_bProgEngineStarted || api == null)
                return _bProgEngineStarted;
            if (configPath != null)
                api.EnAPI_Preinit(true, configPath, false, false, false, 0, "", true, false);
            else
                DirectEngineApiBackApi.Owner?.PreinitIfNeed(Tools.MyFolders.GetLogsPath().GetPath(), CpcEnginesOptions.LogEnabled);
            _bProgEngineStarted = api.EnAPI_Start(false);
            return _bProgEngineStarted;
        }

        // Sets a channel on a graph (Current(): the engine picks) through the DVB engine; the graph the engine plays it on, or Invalid().
        public static GraphID SetChannel(Channel ch, GraphID graphID, ESetChildChannelMode mode = ESetChildChannelMode.NormalUserInput)
        {
            var api = IEnginePlatformApi.g_EnginePlatformApi;
            if (api == null || ch == null)
                return GraphID.Invalid();
            // the engine reports the new channel's video and url (by the current graph's own id) before it returns
            CurrentChannelStore.Set(graphID.IsCurrent ? Engines.ProgEngine.GetGraph(graphID).ID : graphID, ch);
            bool changed;
            // the engine plays it the way the platform's settings give: an address with "://" is IPTV
            string address = ch.m_RawParams ?? ch.m_Url;
            var ways = CPC.PlatformDepended.DefaultPlaybackSettings;
            EPlayerWay way = address.Contains("://") ? ways.IptvWay : ways.DvbWay;
            // The counter goes up before each call, so every SetChannel hands the engine a new
            // number, starting at 1.
            GraphID id = api.EnAPI_SetChannel(graphID, address, "", "", 0, mode, (int)way, ++_SetChannelCounter, out changed);
            if (id.IsInvalid)
                return id;
            // a DVB channel on a graph a url played on stops that player: the current graph is the DVB engine's again
            var urlEngine = way == EPlayerWay.ProgPlayer ? Engines.GetEngineByIDOrCurrent(id) as SystemPlayerEngineBase : null;
            if (urlEngine != null)
            {
                urlEngine.PlayerImp.DestroyMediaPlayer("SetChannel", false);
                // The engine is dropped only from the Current() key; the key of its own graph
                // stays.
                Engines.Remove(GraphID.Current());
            }
            // Set again under the id the engine chose, which can differ from the one asked for (a
            // new graph for Invalid()).
            CurrentChannelStore.Set(id, ch);
            Engines.ProgEngine.OnSetChannel(id, ch);
            EPG.EpgInstance.MainStorage.CurrentEpgChannel = EPG.EpgInstance.MainStorage.FindOrAdd(ch);
            OnSetChannelOrFile?.Invoke(ch, null, mode);
            return id;
        }

        public static GraphID SetChannel(SetChannelParams p)
        {
            CurrentChannelStore.CurrentPlaybackChannelParams = p;
            Channel ch = p.Node?.Channel as Channel;
            // bNewGraph passes Invalid(), which asks the engine for a new graph rather than the
            // current one.
            return SetChannel(ch, p.bNewGraph ? GraphID.Invalid() : GraphID.Current());
        }

        // Makes a playback engine for a graph by the platform's creator; it is kept for the graph and gets the graph's window.
        public static IBaseEngine CreatePlaybackEngine(GraphID graphID, EPlaybackEngineType way)
        {
            string error = null;
            IBaseEngine engine = CPC.PlatformDepended.EnginesCreator?.Engines_CreatePlaybackEngine(graphID, way, ref error);
            if (engine != null)
            {
                // Kept before the window is handed over, so a window that arrives later
                // (Engine_SetVideoPanelOfPlayer) finds this engine.
                Engines.Add(graphID, engine);
                IVideoWindowController ctl;
                lock (_VideoPanels)
                    _VideoPanels.TryGetValue(graphID.UnsafeID, out ctl);
                if (ctl != null)
                    engine.Engine_SetVideoWindowController(graphID, ctl);
                // Volume100 runs 0..100: 75 gives 0.75. Every engine is set again, the new one
                // included.
                ApplyVolume(Audio._m.Volume100 / 100f, Audio._m.bMute);
            }
            else if (error != null)
                Log.WriteLine("CreatePlaybackEngine " + way + ": " + error);
            // Raised after a failure too, with false.
            OnCreatePlaybackEngine?.Invoke(engine != null, way);
            return engine;
        }

        // A url the DVB engine hands over for a graph plays through the graph's system engine of the way (made once, kept for
        // the next url; none when the platform makes none); the engine set the url's channel on the current graph: the engine plays it, in the main video window.
        internal static void PlayUrl(GraphID graphID, EPlaybackEngineType way, PlayParams p)
        {
            // If the graph maps to the DVB engine, the cast gives null and a system engine is
            // made.
            var engine = Engines.GetEngineByIDOrCurrent(graphID) as SystemPlayerEngineBase ?? (SystemPlayerEngineBase)CreatePlaybackEngine(graphID, way);
            if (engine == null)
                return;
            // Also kept under Current(), so a later DVB SetChannel on that graph finds this player
            // and stops it.
            Engines.Add(GraphID.Current(), engine);
            IVideoWindowController ctl;
            // The window of the current graph (the main video window), not the one kept for
            // graphID.
            lock (_VideoPanels)
                _VideoPanels.TryGetValue(GraphID.Current().UnsafeID, out ctl);
            // A null window is handed over as well when the current graph has none.
            engine.Engine_SetVideoWindowController(graphID, ctl);
            engine.PlayerImp.Play(p);
        }

        // Hands a graph's video window to the player of the engine playing it; null takes it back.
        public static void Engine_SetVideoPanelOfPlayer(GraphID graphID, IVideoWindowController ctl)
        {
            lock (_VideoPanels)
            {
                // Remembered, so an engine made for the graph later gets this window
                // (CreatePlaybackEngine).
                if (ctl != null)
                    _VideoPanels[graphID.UnsafeID] = ctl;
                else
                    _VideoPanels.Remove(graphID.UnsafeID);
            }
            Engines.GetEngineByIDOrCurrent(graphID)?.Engine_SetVideoWindowController(graphID, ctl);
        }

        // The engine asks for a graph's surface again: its window recreates it.
        internal static void OnRequestRecreateOfSurface(GraphID graphID)
        {
            IVideoWindowController ctl;
            lock (_VideoPanels)
                _VideoPanels.TryGetValue(graphID.UnsafeID, out ctl);
            // With no window kept for the graph, the request is dropped.
            if (ctl != null)
                CPC.PlatformDepended.Sync.UIRunAsync(() => ctl.IVideoWindowController_RequestRecreateOfSurface());
        }

        public static Graph GetGraph(GraphID graphID)
        {
            return Engines.GetEngineByIDOrCurrent(graphID)?.Engine_GetGraphOrCurrent(graphID);
        }

        public static Graph GetCurrentGraph()
        {
            return GetGraph(GraphID.Current());
        }

        // The equalizer of what plays: a system player's, else the DVB engine's.
        public static IEqualizerImplementation GetEqualizer(bool force, out bool isPossibleNow)
        {
            foreach (IBaseEngine e in Engines.SystemEngines())
            {
                var sp = e as SystemPlayerEngineBase;
                // The first system engine that can give an equalizer wins; with several, their
                // order is not defined.
                if (sp != null && sp.Engine_IsEqualizerPossible() && sp.PlayerImp != null)
                    return sp.PlayerImp.GetOrCreaeteEqualizer(force, out isPossibleNow);
            }
            return Engines.ProgEngine.Engine_GetEqualizer(force, out isPossibleNow);
        }

        public static bool IsEqualizerPossible
        {
            get
            {
                bool possible;
                // Asked without force; isPossibleNow is not used.
                return GetEqualizer(false, out possible) != null;
            }
        }

        // Asks the engine for the playback's state (signal, traffic, pause) and keeps it as GraphPlaybackInfo.LastValue;
        // the engine's critical message, if any, comes back too.
        public static GraphPlaybackInfo UpdatePlaybackInfo(ref string criticalMessage)
        {
            var api = IEnginePlatformApi.g_EnginePlatformApi;
            if (api == null)
                return null;
            GraphPlaybackInfo.LastValue = api.EnAPI_ThGetAllState2(ref criticalMessage);
            // The traffic graph's archive: the speed, below 0 when traffic was dropped since the last poll.
            var s = GraphPlaybackInfo.LastValue.Signal;
            // Speeds with a minus sign mark drops: when dropped traffic rises from 10 to 12, a
            // speed of 500 is stored as -500, and the next poll at 12 stores +500. On the first
            // poll, any drop above 0 counts.
            Tools.SpeedArchive.AddSpeed(s.m_DroppedTraffic > g_LastDroppedTraffic ? -s.m_TrafficSpeedCurrent : s.m_TrafficSpeedCurrent);
            g_LastDroppedTraffic = s.m_DroppedTraffic;
            return GraphPlaybackInfo.LastValue;
        }

        static long g_LastDroppedTraffic;

        // Audio's volume (0..1) and mute, handed to every engine.
        internal static void ApplyVolume(float volumeLine, bool mute)
        {
            foreach (IBaseEngine e in Engines.SystemEngines())
            {
                var imp = (e as SystemPlayerEngineBase)?.PlayerImp;
                if (imp == null)
                    continue;
                // Left and right get the same volume.
                imp.SetVolume(volumeLine, volumeLine);
                imp.DoMute(mute);
            }
            foreach (ProgDvbGraph g in Engines.ProgEngine.AllGraphs())
                g.UIPlayer?.SetVolume(volumeLine, mute ? 0 : volumeLine);
        }
    }
}
