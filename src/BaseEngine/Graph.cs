using System;
using System.Collections.Generic;
using CPC.Engines.ProgEngine;

namespace BaseEngine
{
    // A graph: the playback of one channel. It keeps what the engine reported of it (media, recording);
    // Select makes it the current one. The audio processor's spectrum is the engine's, for all graphs.
    public class Graph
    {
        public GraphID ID { get; }

        internal MediaProperties _MediaProperties;
        internal RecordProcessID _RecordID;

        public Graph(GraphID id)
        {
            ID = id;
        }

        public virtual void Select()
        {
            IEnginePlatformApi.g_EnginePlatformApi?.EnAPI_Graph_Select(ID);
        }

        // The media properties as last reported; update asks the player again where it can.
        public virtual MediaProperties GetMediaProperties(bool update)
        {
            return _MediaProperties;
        }

        // The engine's media properties, "name=value" pairs (the MediaProperties field names) separated by ';' or lines.
        public void OnMediaProperties(string properties)
        {
            var mp = new MediaProperties();
            int x = 0, y = 0;
            foreach (string pair in (properties ?? "").Split(new[] { ';', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                if (eq <= 0)
                    continue;
                string name = pair.Substring(0, eq).Trim();
                string value = pair.Substring(eq + 1).Trim();
                int n;
                int.TryParse(value, out n);
                switch (name)
                {
                    case "m_Width": mp.m_Width = n; break;
                    case "m_Height": mp.m_Height = n; break;
                    case "m_FrameRate": mp.m_FrameRate = value; break;
                    case "m_RatioX": x = n; break;
                    case "m_RatioY": y = n; break;
                    case "m_AudioChannels2": mp.m_AudioChannels2 = n; break;
                    case "m_AudioStreams": mp.m_AudioStreams = n; break;
                    case "m_IsSubtitlesPresent": mp.m_IsSubtitlesPresent = n != 0 || value == "true"; break;
                }
            }
            mp.m_StreamRatio = new BaseTypes.Ratio(x, y);
            _MediaProperties = mp;
        }

        // The recording running in this graph, or null.
        public RecordProcessID IsAnyRecordingInGraph()
        {
            return _RecordID;
        }

        public static void ApSpecterEnable(bool en)
        {
            IEnginePlatformApi.g_EnginePlatformApi?.EnAPI_AP_Specter_Enable(en);
        }

        // count values 0..max of the spectrum (the engine gives them as a list of numbers), or null.
        public static int[] ApSpecterGetValues(int count, int max)
        {
            string s = IEnginePlatformApi.g_EnginePlatformApi?.EnAPI_AP_Specter_GetValues(count, max);
            if (string.IsNullOrEmpty(s))
                return null;
            var values = new List<int>();
            foreach (string v in s.Split(new[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int n;
                if (int.TryParse(v, out n))
                    values.Add(n);
            }
            return values.ToArray();
        }
    }

    // The state of the playback as the players report it.
    public static class GraphStatus
    {
        public static ENetworkConnectionStatus LastStatus;
        public static CPC.Engines.TextErrorMsg LastError;

        public static event Action<ENetworkConnectionStatus> OnPlaybackStatusChanged;

        public static void SetStatus(ENetworkConnectionStatus status)
        {
            LastStatus = status;
            if (status != ENetworkConnectionStatus.ErrAll)
                LastError = null;
            OnPlaybackStatusChanged?.Invoke(status);
        }

        // A provider's error: the playback ends in ErrAll with its text.
        public static void SetError(CPC.Engines.TextErrorMsg error)
        {
            LastError = error;
            LastStatus = ENetworkConnectionStatus.ErrAll;
            OnPlaybackStatusChanged?.Invoke(ENetworkConnectionStatus.ErrAll);
        }
    }
}
