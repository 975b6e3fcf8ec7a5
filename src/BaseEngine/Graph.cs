using System;
using System.Collections.Generic;
using BaseTypes;
using CPC.Engines;
using CPC.Engines.ProgEngine;

namespace BaseEngine
{
    // A graph: the playback of one channel. It keeps what the engine reported of it (media, recording);
    // Select makes it the current one. The audio processor's spectrum is the engine's, for all graphs.
    // Tracks, time-shift and seeking go to the DVB engine here; a system player's graph hands them to its player.
    public class Graph
    {
        public GraphID ID { get; }

        internal MediaProperties _MediaProperties;
        internal RecordProcessID _RecordID;

        // The generation of the time-shift window last read: a seek names the window its position was taken from.
        protected int _TimeShiftGeneration;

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
            foreach (var pair in NameValuePairs(properties))
            {
                string name = pair.Key, value = pair.Value;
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

        // The engine's "name=value" pairs separated by ';' or lines (media properties, EPG events), trimmed.
        public static IEnumerable<KeyValuePair<string, string>> NameValuePairs(string text)
        {
            foreach (string pair in (text ?? "").Split(new[] { ';', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0)
                    yield return new KeyValuePair<string, string>(pair.Substring(0, eq).Trim(), pair.Substring(eq + 1).Trim());
            }
        }

        // The recording running in this graph, or null.
        public RecordProcessID IsAnyRecordingInGraph()
        {
            return _RecordID;
        }

        // The file a recording of this graph writes: the engine's record state gives it as "m_FileName=..." among its
        // "name=value" pairs (separated by ';' or lines, as the media properties); null when the engine tells none.
        public virtual string GetRecordFileName(RecordProcessID id)
        {
            string state = id == null ? null : IEnginePlatformApi.g_EnginePlatformApi?.EnAPI_Record_GetState(ID, id.GetID());
            foreach (string pair in (state ?? "").Split(new[] { ';', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0 && pair.Substring(0, eq).Trim() == "m_FileName")
                    return pair.Substring(eq + 1).Trim();
            }
            return null;
        }

        // The audio (audio true) or subtitle tracks offered, and the index of the playing one in the list (-1 none).
        // The DVB engine plays the channel's streams: the tracks are the channel's, by their pids.
        public virtual List<StreamItem> GetTracks(bool audio, out int current)
        {
            current = -1;
            var items = new List<StreamItem>();
            Channel ch = CurrentChannelStore.UI_GetCurrent_Channel(ID);
            if (ch == null || ch.Mpeg == null)
                return items;
            int playing = audio ? ch.Mpeg.slowGetAudioIndex() : ch.Mpeg.GetSubtitlesIndexOrMinus();
            for (int i = 0; i < ch.Mpeg.m_LngStreams.Count; i++)
            {
                ChannelLngStream s = ch.Mpeg.m_LngStreams[i];
                if (s.IsSubtitles == audio)
                    continue;
                if (i == playing)
                    current = items.Count;
                items.Add(new StreamItem(ch, s.Language, s.ID, s.IsSubtitles));
            }
            return items;
        }

        // Plays a track of GetTracks: the engine switches to its pid, and the channel keeps the choice.
        public virtual void SetTrack(StreamItem item)
        {
            var api = IEnginePlatformApi.g_EnginePlatformApi;
            if (api == null || item == null)
                return;
            MpegParams mpeg = item.Channel?.Mpeg;
            int index = mpeg == null ? -1 : mpeg.m_LngStreams.FindIndex(s => s.ID == item.IndexFromPid && s.IsSubtitles == item.IsSubtitles);
            if (item.IsSubtitles)
            {
                if (mpeg != null)
                    mpeg.m_rawCurrentSubtitle = index;
                api.EnAPI_SetSubtitles(true, item.IndexFromPid, false);
            }
            else
            {
                if (mpeg != null)
                    mpeg.m_rawCurrentAudio = index;
                // type 0: the engine takes the stream's type from the stream itself
                api.EnAPI_SetAudioPid(ID, 0, item.IndexFromPid);
            }
        }

        // The time-shift window of the playback (the engine's, of the current graph), or null.
        public virtual TimeShiftStatus GetTimeShiftStatus()
        {
            TimeShiftStatus tss = IEnginePlatformApi.g_EnginePlatformApi?.GetTimeShiftState();
            if (tss != null)
                _TimeShiftGeneration = tss.m_Generation;
            return tss;
        }

        // Seeks to a position from the begin of the time-shift window, or by an offset from the position viewed (isOffset).
        public virtual bool NavChangePosition(TimeSpan fromBeginOrOffset, bool isOffset)
        {
            var api = IEnginePlatformApi.g_EnginePlatformApi;
            return api != null && api.EnAPI_Graph_ChangePosition(ID, (int)fromBeginOrOffset.TotalSeconds, isOffset, _TimeShiftGeneration);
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
