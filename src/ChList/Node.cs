using System.Collections.Generic;
using BaseTypes;

namespace ChList
{
    // A node of the channel list: a list (TV or radio), a channel, or an EPG folder; its caption, children and attributes.
    public class Node
    {
        public enum EType
        {
            TvList,
            RadioList,
            tChannel,
            tEpg,
        }

        public EType Type;
        public string Caption;
        public Channel0 Channel;
        public Node Parent;
        public List<Node> Children = new List<Node>();
        public bool bFavorite;

        // The logo the user chose for the node: null for none chosen, "" for no logo at all.
        public string CustomLogoID;

        public Node(EType type, string caption, Channel0 channel)
        {
            Type = type;
            Caption = caption;
            Channel = channel;
        }

        public void Add(Node child)
        {
            child.Parent = this;
            Children.Add(child);
        }

        public string GetCustomLogoID()
        {
            return CustomLogoID;
        }

        // The node shows a logo: a chosen one, or (no choice made) one of its own.
        public bool IsLogoPresent()
        {
            if (CustomLogoID != null)
                return CustomLogoID != "";
            var ch = Channel as Channel;
            return ch != null && Tools.ChLogos.ChannelLogosManager._m.GetLogoFile(ch) != null;
        }
    }
}
