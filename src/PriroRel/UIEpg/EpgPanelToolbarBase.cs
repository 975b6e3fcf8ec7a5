using UIC.AppWindows;
using UIC.UIElementModels;
using UIC.UIElementModels.TopButtons;
using Xamarin.Forms;
using PriroRel.UIElements;

namespace PriroRel.UIEpg
{
	// The toolbar over a video-area list panel (EPG, scheduler): a row of top buttons in the toolbar's height;
	// the panel puts _MainLayout in place, OnDestroy takes it out.
	class EpgPanelToolbarBase
	{
		protected readonly AppWindow OwnerAppWindow;
		protected TopButtonsParams _ButtonBaseParams;
		protected Grid _MainLayout = new DefaultFrameworkGrid(nameof(EpgPanelToolbarBase));
		protected IGroup _MyMainLayoutGroup;
		protected WindowButtonsHelper _WindowButtonsHelper;

		public EpgPanelToolbarBase(AppWindow o)
		{
			OwnerAppWindow = o;
			_ButtonBaseParams = new TopButtonsParams(null, false, o);
			_MainLayout.ColumnSpacing = UIC.Dimentions.ToolBarButtonDiv;
			_MainLayout.HeightRequest = _ButtonBaseParams._LocalToolBarButtonSize;
			_MainLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
			_MyMainLayoutGroup = new MyGridGroupHor(_MainLayout);
		}

		public virtual void OnDestroy()
		{
			var parent = _MainLayout.Parent as Layout<View>;
			if (parent != null)
				parent.Children.Remove(_MainLayout);
		}
	}
}
