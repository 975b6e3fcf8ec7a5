using System;
using System.Collections.Generic;

namespace BaseTypes
{
    // What every channel has: its kind.
    public class Channel0
    {
        public EChannelType ChannelType;
    }

    // A channel: its id, name, where it plays from (m_Url, or the engine's parameters m_RawParams),
    // the picture settings kept for it (zoom in percent, 0 for the default; ratio) and its streams.
    public class Channel : Channel0
    {
        // The url of a channel whose address its provider gives only when it is played.
        public const string CHANNEL_DELAYED_URL = "delayed://";

        public ChannelID m_ID;
        public string m_Caption;
        public string m_Url;
        public string m_RawParams;
        public ETunerType m_TunerType;
        public int m_Zoom;
        public Ratio m_Ratio = Ratio.Unknow();
        public MpegParams Mpeg;

        // A url a player can open by itself (not one still to be asked for).
        public static bool IsReadableUrl(string url)
        {
            return url != CHANNEL_DELAYED_URL;
        }

        // Where the channel is received from, as the channel info shows it: a network channel's url
        // (none while its provider has not given it yet), else the engine's parameters of its transponder.
        public string GetTransponderText()
        {
            if (TunerTypes.IsNet(m_TunerType))
                return IsReadableUrl(m_Url) ? m_Url : null;
            return m_RawParams;
        }
    }

    // A channel's streams by language: audio tracks and subtitles.
    public class MpegParams
    {
        public List<ChannelLngStream> m_LngStreams = new List<ChannelLngStream>();

        // The subtitle stream the user chose (an index in m_LngStreams), or -1.
        public int m_rawCurrentSubtitle = -1;

        // The audio stream the user chose (an index in m_LngStreams), or -1.
        public int m_rawCurrentAudio = -1;

        public int GetSubtitlesIndexOrMinus()
        {
            return m_rawCurrentSubtitle >= 0 && m_rawCurrentSubtitle < m_LngStreams.Count && m_LngStreams[m_rawCurrentSubtitle].IsSubtitles ? m_rawCurrentSubtitle : -1;
        }

        // The chosen audio stream, else the first audio stream, else -1.
        public int slowGetAudioIndex()
        {
            if (m_rawCurrentAudio >= 0 && m_rawCurrentAudio < m_LngStreams.Count && !m_LngStreams[m_rawCurrentAudio].IsSubtitles)
                return m_rawCurrentAudio;
            return m_LngStreams.FindIndex(s => !s.IsSubtitles);
        }
    }

    // One stream of a channel: its id in the stream, language and kind.
    public class ChannelLngStream
    {
        public int ID;
        public string Language;
        public bool IsSubtitles;
    }
}
