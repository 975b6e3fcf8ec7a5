using UIC;
using UIC.AppWindows;
using Xamarin.Forms;

namespace PriroRel.MyViews.CLOLV
{
	// The channel list over the app's list: its cells (ChannelCellView) are made in the list's mode
	// (_CreatingMode, read by each cell as it is made); rows grow with their text unless FIXED_ROW_HIEGHT.
	// A click on a channel plays it in the main video (the empty list's row plays nothing).
	class ChannelListOverListView : MyListView
	{
		public static ChannelItemBaseModel.EMode _CreatingMode;

		public static bool FIXED_ROW_HIEGHT = false;

		public ChannelListOverListView(AppWindow owner, ChannelItemBaseModel.EMode mode) : base(owner)
		{
			_CreatingMode = mode;
			HasUnevenRows = !FIXED_ROW_HIEGHT;
			ItemTemplate = new DataTemplate(typeof(ChannelCellView));
			OnItemClick += item => { if (item is ChannelItemBaseModel c) CPC.Engines.Main.SetChannel(new CPC.Engines.SetChannelParams(c.Node, false)); };
		}
	}
}
