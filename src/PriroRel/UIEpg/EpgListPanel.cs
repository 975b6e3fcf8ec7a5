using PriroRel.MyViews.UIEpg;
using PriroRel.VideoPanels;
using UIC.AppWindows;
using UIC.Epg;
using Xamarin.Forms;

namespace PriroRel.UIEpg
{
	// The video area showing the EPG list of the current channel (EpgEventsListView over its model).
	class EpgListPanel : BaseVideoPanelForms
	{
		EpgEventsListView _ListView;

		public EpgListPanel(AppWindow wnd) : base(wnd)
		{
		}

		public override View CreateView(MyBundle state)
		{
			// the list made (and filled) with its descriptions
			_ListView = new EpgEventsListView(new EpgListModel(OwnerAppWindow), OwnerAppWindow, true);
			return (View)_ListView.GetViewObject();
		}

		public override void OnBeforeDestroyView()
		{
			if (_ListView != null)
				_ListView.OnBeforeDestroyView();
		}

		public override void OnAfterDestroyView()
		{
			if (_ListView != null)
				_ListView.OnAfterDestroyView();
			_ListView = null;
		}
	}
}
