using System;
using BaseTypes;

namespace BaseEngine
{
    // What a playback reports of its media: the picture's size, frame rate and ratio, the audio channels and streams, subtitles.
    public class MediaProperties
    {
        public int m_Width;
        public int m_Height;
        public string m_FrameRate;
        public Ratio m_StreamRatio = Ratio.Unknow();
        public int m_AudioChannels2;
        public int m_AudioStreams;
        public bool m_IsSubtitlesPresent;
    }

    // Whether the playing clip can be downloaded (recorded), from which url, with which extension.
    public class RecordPossibility
    {
        public bool m_bPossibleDownload;
        public string m_ClipUrl;
        public string m_ClipExt;
    }

    // An audio or subtitle track a player offers: its name and its id in the player.
    public class StreamItem
    {
        public Channel Channel;
        public string Name;
        public int IndexFromPid;
        public bool IsSubtitles;

        public StreamItem(Channel ch, string name, int indexFromPid, bool isSubtitles)
        {
            Channel = ch;
            Name = name;
            IndexFromPid = indexFromPid;
            IsSubtitles = isSubtitles;
        }
    }

    // What a system player is asked to play: a url (or the channel's), where to start in a file, the user agent for http.
    public class PlayParams
    {
        public Channel Channel;
        public string Url;
        public TimeSpan FileStartPosition;
        public string UserAgent;

        public PlayParams(Channel channel, string url)
        {
            Channel = channel;
            Url = url;
        }

        // The url to open: the one given, else the channel's, without surrounding blanks.
        public string GetFixedUrl()
        {
            string url = Url ?? Channel?.m_Url;
            return url?.Trim();
        }
    }
}
