using BaseEngine;
using BaseTypes;
using ChList;
using CPC.Engines;
using CPC.Loc;
using UIC.AppWindows;

namespace UIC.MenuModels.PopupContextMenus
{
    // The context menu of a channel node (the channel list): play it, in the main video or in a new (PiP) graph;
    // favourite; record while it plays in the current graph. bPlayingChannelMode: the menu is for the channel
    // already playing (no play items).
    public class ChannelContextMenu
    {
        readonly bool _bPlayingChannelMode;

        public ChannelContextMenu(bool bPlayingChannelMode)
        {
            _bPlayingChannelMode = bPlayingChannelMode;
        }

        public UicMenuItemList Create(AppWindow wnd, Node node)
        {
            var items = new UicMenuItemList();
            Channel ch = node == null ? null : node.Channel as Channel;
            if (ch == null)
                return items;
            if (!_bPlayingChannelMode)
            {
                items.Add(new UicMenuItem(g.GetString("Play"), i => Main.SetChannel(new SetChannelParams(node, false)))
                {
                    MenuLogos = ch.ChannelType == EChannelType.TYPE_RADIO ? UicMenuItem.EMenuLogos.chanalLogoRadio : UicMenuItem.EMenuLogos.chanalLogoTv,
                });
                items.Add(new UicMenuItem(g.GetString("Play in new window"), i => Main.SetChannel(new SetChannelParams(node, true))));
            }
            items.Add(new UicMenuItem(g.GetString("Favorite"), i => node.bFavorite = !node.bFavorite)
            {
                IsCheckable = true,
                Checked = node.bFavorite,
            });
            Graph graph = Main.GetCurrentGraph();
            Channel playing = CurrentChannelStore.UI_GetCurrent_Channel(GraphID.Current());
            if (graph != null && playing != null && playing.m_ID.CompareIDes(ch.m_ID) == 0)
                items.Add(ProgDvbVideoContextMenu.CreateRecordItem(graph, ch));
            return items;
        }
    }
}
