using System.Collections.Generic;
using System.Linq;
using ChList;
using PriroRel.MyViews;
using PriroRel.MyViews.CLOLV;
using UIC.LeftMenuPages;
using UIC.UIElementModels.LongList;
using Xamarin.Forms;

namespace PriroRel.MainForm.LeftMenu
{
    // The channel list mode's page: the channels of the window's current list (the TV list when none), a ChannelListOverListView.
    class ChannelListPageModel : LeftMenuPageModelContext
    {
        public ChannelListPageModel(CreateParams p) : base(p)
        {
        }

        // The list shown: the window's current one, else the TV list.
        Node ShownNode { get { return OwnerAppWindow.UIChListState.CurrentNode ?? ChannelList._m.TvRoot; } }

        public override string GetCaption()
        {
            return ShownNode.Caption;
        }

        public override object GetViewObjectForListMode()
        {
            var mode = ChannelListOverListView._CreatingMode;
            var list = new ChannelListOverListView(OwnerAppWindow, mode);
            Node node = ShownNode;
            List<object> items = node.Children.Select(n => (object)new ChannelItemModel(list, new ChListLayoutCreatorParams(mode), n)).ToList();
            if (items.Count == 0)
            {
                list.ItemTemplate = new DataTemplate(typeof(EmptyItemCell));
                items.Add(new MyListView.EmptyListItemModel(list) { Caption = CPC.Loc.g.GetString("No channels") });
            }
            list.SetItems(items, -1, true, true);
            return list;
        }
    }
}
