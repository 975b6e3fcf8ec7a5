using System;
using System.Collections.Generic;
using BaseTypes;
using CPC.Engines.ProgEngine;

namespace ChList
{
    // The channel list: the channels the engine reads from a channel file (RawReadChannelsFromFile), as a TV and a radio list.
    // The engine gives the file as text, a channel per line: number, caption, tv or radio, url (tab-separated; '#' starts a comment).
    public class ChannelList
    {
        public static ChannelList _m = new ChannelList();

        public readonly Node TvRoot = new Node(Node.EType.TvList, "TV", null);
        public readonly Node RadioRoot = new Node(Node.EType.RadioList, "Radio", null);

        private readonly List<Channel> _Channels = new List<Channel>();

        public IReadOnlyList<Channel> Channels { get { return _Channels; } }

        // Reads the channels of a file (the engine's reader), replacing the lists; the number of channels read.
        public int Load(string fname)
        {
            var api = IEnginePlatformApi.g_EnginePlatformApi;
            string text = api != null ? api.RawReadChannelsFromFile(fname) : null;
            _Channels.Clear();
            TvRoot.Children.Clear();
            RadioRoot.Children.Clear();
            if (string.IsNullOrEmpty(text))
                return 0;
            foreach (string line in text.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (line.TrimStart().StartsWith("#"))
                    continue;
                string[] f = line.Split('\t');
                int number;
                if (f.Length < 4 || !int.TryParse(f[0].Trim(), out number))
                    continue;
                var ch = new Channel
                {
                    m_ID = new ChannelID(new DeviceID(), number),
                    m_Caption = f[1].Trim(),
                    ChannelType = f[2].Trim().Equals("radio", StringComparison.OrdinalIgnoreCase) ? EChannelType.TYPE_RADIO : EChannelType.TV,
                    m_Url = f[3].Trim(),
                    m_RawParams = line,
                };
                _Channels.Add(ch);
                (ch.ChannelType == EChannelType.TYPE_RADIO ? RadioRoot : TvRoot).Add(new Node(Node.EType.tChannel, ch.m_Caption, ch));
            }
            return _Channels.Count;
        }

        public Channel FindChannel(ChannelID id)
        {
            return _Channels.Find(c => c.m_ID.CompareIDes(id) == 0);
        }
    }
}
