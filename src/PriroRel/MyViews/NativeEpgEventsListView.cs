using EPG;
using PriroRel.MyViews.Helpers;
using UIC.Epg;
using Xamarin.Forms;

namespace PriroRel.MyViews
{
	// The platform list of an EPG events list.
	interface IEpgEventListView
	{
	}

	// An EPG events list drawn by the platform's own list (its renderer): the EPG list it stands for (_FormsView),
	// its model (the clicks), the platform list (Renderer) and the renderer that takes the focus (NavRenderer).
	class NativeEpgEventsListView : View
	{
		public BaseEpgEventsListView _FormsView;
		public EpgListModel Model;
		public FormsMyControlHelper _FormsMyControlHelper;
		public IEpgEventListView Renderer;
		public NativeChannelListView.INativeChannelListViewRenderer NavRenderer;

		public NativeEpgEventsListView(BaseEpgEventsListView formsView, EpgListModel model)
		{
			_FormsView = formsView;
			Model = model;
			_FormsMyControlHelper = new FormsMyControlHelper(this, JalneRia.MyColors.Transparent, true);
		}
	}
}
