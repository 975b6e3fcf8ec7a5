using CPC.Customization;
using PriroRel.FtvAppWindows.FtvTopMainMenu;
using PriroRel.MainForm;
using UIC;
using UIC.AppWindows;
using UIC.MenuModels;
using Xamarin.Forms;

namespace PriroRel.FtvAppWindows.AppHeaderTopMenu
{
	// The application header over the window's layout (first row of its root): the menu bar, the TV-mode
	// buttons and the window's buttons. While it is there it is the window's top main menu and the app header
	// is visible (the window's own header buttons hide).
	class TopMenuAppHeader
	{
		readonly AppWindow _Owner;
		readonly Grid _Root = new DefaultFrameworkGrid(nameof(TopMenuAppHeader));
		readonly MyTopMenuBar _MenuBar;
		readonly AppHeaderTvModeButtons _TvModeButtons = new AppHeaderTvModeButtons();
		readonly WindowHeaderButtons _WindowButtons;

		public TopMenuAppHeader(PanelsLayoutManagerForms pl)
		{
			_Owner = pl.OwnerAppWindow;
			_MenuBar = new MyTopMenuBar(_Owner);
			_TvModeButtons.Create(_Owner);
			_WindowButtons = new WindowHeaderButtons(false, false, _Owner, isAppHeader: true);

			_Root.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
			_Root.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
			_Root.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
			_Root.GridAdd(_MenuBar, 0, 0);
			_Root.GridAdd(_TvModeButtons.RootView, 1, 0);
			if (_WindowButtons._WindowHeaderButtons != null)
				_Root.GridAdd(_WindowButtons._WindowHeaderButtons, 2, 0);
			pl.RootLayout.GridAdd(_Root, 0, 0);

			_Owner.TopMainMenuApi = this;
			AppMainWindowManager._m.bVisibleAppHeader = true;
			RefreshMainMenu();
			_TvModeButtons.AfterCreate();
		}

		public void RefreshMainMenu()
		{
			_MenuBar.RefreshMainMenu(RootTopMainMenu.ECase.Normal, _Owner.IUIMainApi_GetMenuMode() == ELeftPanelMode.ChannelListMode);
		}

		public void OnDisableAppHeader(PanelsLayoutManagerForms pl)
		{
			pl.RootLayout.Children.Remove(_Root);
			_TvModeButtons.OnDestroy();
			_WindowButtons.OnDestroy();
			if (_Owner.TopMainMenuApi == this)
				_Owner.TopMainMenuApi = null;
			AppMainWindowManager._m.bVisibleAppHeader = false;
		}
	}
}
