using System.Collections.Generic;
using BaseEngine;
using BaseTypes;

namespace CPC.Engines.ProgEngine
{
    // The DVB engine (over IEnginePlatformApi.g_EnginePlatformApi) as a playback engine: its graphs by id,
    // each with the channel set on it; its equalizer.
    public class ProgEngine : IBaseEngine
    {
        // Which codecs the engine may use on a platform.
        public enum ECodecPossible
        {
            AllwaysPossible,
        }

        private readonly Dictionary<int, ProgDvbGraph> _Graphs = new Dictionary<int, ProgDvbGraph>();
        private ProgDvbGraph _CurrentGraph;
        private ProgDvbEqualizer _Equalizer;

        public GraphID Engine_GraphID { get { return GraphID.Current(); } }

        public bool HasGraph(GraphID id)
        {
            lock (_Graphs)
                return id.IsCurrent || _Graphs.ContainsKey(id.UnsafeID);
        }

        // The graph of an id; the current one for Current() (a graph of its own before any channel is set).
        public Graph Engine_GetGraphOrCurrent(GraphID id)
        {
            return GetGraph(id);
        }

        internal ProgDvbGraph GetGraph(GraphID id)
        {
            lock (_Graphs)
            {
                ProgDvbGraph g;
                if (!id.IsCurrent && _Graphs.TryGetValue(id.UnsafeID, out g))
                    return g;
                if (_CurrentGraph == null)
                    _CurrentGraph = new ProgDvbGraph(GraphID.Current());
                return _CurrentGraph;
            }
        }

        // A channel was set on a graph (the engine's id): the graph is kept, and becomes the current one.
        internal ProgDvbGraph OnSetChannel(GraphID id, Channel ch)
        {
            lock (_Graphs)
            {
                ProgDvbGraph g;
                if (!_Graphs.TryGetValue(id.UnsafeID, out g))
                {
                    g = new ProgDvbGraph(id);
                    _Graphs[id.UnsafeID] = g;
                }
                g.Channel = ch;
                _CurrentGraph = g;
                return g;
            }
        }

        public void Engine_SetVideoWindowController(GraphID id, IVideoWindowController ctl)
        {
            GetGraph(id).UIPlayer?.SetVideoWindowController(ctl);
        }

        // Pauses a graph, or resumes it when paused, through the platform's player of the graph (the engine's EnAPI_Graph_Pause).
        public bool Engine_Pause(GraphID id)
        {
            ProgDvbGraph g = GetGraph(id);
            return g.UIPlayer != null && g.UIPlayer.Engine_Pause(g.ID);
        }

        public void Engine_Stop()
        {
            lock (_Graphs)
            {
                _Graphs.Clear();
                _CurrentGraph = null;
            }
            IEnginePlatformApi.g_EnginePlatformApi?.EnAPI_Stop();
        }

        internal IEnumerable<ProgDvbGraph> AllGraphs()
        {
            lock (_Graphs)
                return new List<ProgDvbGraph>(_Graphs.Values);
        }

        // The engine's equalizer as the platform's player decides (by EnAPI_AP_IsPressent).
        public IEqualizerImplementation Engine_GetEqualizer(bool force, out bool isPossibleNow)
        {
            isPossibleNow = false;
            if (IEnginePlatformApi.g_EnginePlatformApi == null)
                return null;
            if (_Equalizer == null)
                _Equalizer = new ProgDvbEqualizer();
            IUIPlayerForProgEngineManager player = GetGraph(GraphID.Current()).UIPlayer;
            return player?.Engine_GetEqualizer(force, out isPossibleNow, _Equalizer);
        }
    }
}
