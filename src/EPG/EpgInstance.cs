using System.Collections.Generic;
using BaseTypes;
using EPG.Data;

namespace EPG
{
    // The EPG of the channels: an EpgChannel per channel, and the one of the channel shown now.
    public class EpgStorage
    {
        private readonly List<EpgChannel> _Channels = new List<EpgChannel>();

        // The EPG of the current channel (the lists show it).
        public EpgChannel CurrentEpgChannel;

        public void Add(EpgChannel ch)
        {
            lock (_Channels)
                _Channels.Add(ch);
        }

        public EpgChannel FindGlobal(ChannelID id)
        {
            lock (_Channels)
                return _Channels.Find(c => c.OrigenalChannel != null && c.OrigenalChannel.m_ID.CompareIDes(id) == 0);
        }

        // The EPG of a channel; a new, empty one is added when it has none.
        public EpgChannel FindOrAdd(Channel ch)
        {
            lock (_Channels)
            {
                EpgChannel ec = FindGlobal(ch.m_ID);
                if (ec == null)
                    _Channels.Add(ec = new EpgChannel(ch));
                return ec;
            }
        }
    }

    // The program's EPG storage.
    public static class EpgInstance
    {
        public static EpgStorage MainStorage = new EpgStorage();
    }
}
