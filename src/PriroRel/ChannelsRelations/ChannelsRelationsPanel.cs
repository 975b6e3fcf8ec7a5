using PriroRel.VideoPanels;
using UIC.AppWindows;
using Xamarin.Forms;

namespace PriroRel.ChannelsRelations
{
	// The video area for the channels' relations, opened with the page's parameters: its content belongs to a
	// part of the program not in this build, so the area stays free for the video.
	class ChannelsRelationsPanel : BaseVideoPanelForms
	{
		readonly MenuPanelInitParams _Params;

		public ChannelsRelationsPanel(AppWindow wnd, MenuPanelInitParams imps) : base(wnd)
		{
			_Params = imps;
		}

		public override View CreateView(MyBundle state)
		{
			return new DefaultFrameworkGrid(nameof(ChannelsRelationsPanel)) { InputTransparent = true };
		}
	}
}
