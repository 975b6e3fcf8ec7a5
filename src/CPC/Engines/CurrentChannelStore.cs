using System.Collections.Generic;
using BaseEngine;
using BaseTypes;

namespace CPC.Engines
{
    // The channels set for playback (Main.SetChannel keeps them here): per graph, and the current one.
    public static class CurrentChannelStore
    {
        private static readonly Dictionary<int, Channel> _ByGraph = new Dictionary<int, Channel>();
        private static Channel _Current;

        // The params the current channel was set with.
        public static SetChannelParams CurrentPlaybackChannelParams;

        internal static void Set(GraphID graphID, Channel ch)
        {
            lock (_ByGraph)
            {
                if (!graphID.IsCurrent)
                    _ByGraph[graphID.UnsafeID] = ch;
                _Current = ch;
            }
        }

        // The channel of a graph; the current one for the current graph, the media player's or a graph not known.
        public static Channel UI_GetCurrent_Channel(GraphID graphID)
        {
            lock (_ByGraph)
            {
                Channel ch;
                if (!graphID.IsCurrent && _ByGraph.TryGetValue(graphID.UnsafeID, out ch))
                    return ch;
                return _Current;
            }
        }

        public static ChannelID UI_GetCurrent_ChannelID(GraphID graphID)
        {
            Channel ch = UI_GetCurrent_Channel(graphID);
            return ch != null ? ch.m_ID : new ChannelID();
        }
    }
}
