/*
 * Builds the top menu bar as a grid of caption labels, with one auto-sized column per root menu
 * entry. An entry opens its dropdown on click, or when keyboard navigation moves onto it from a
 * neighbour. RefreshMainMenu rebuilds the entries. A caption given through SetAppCaptionIsSingle
 * is kept and replaces the text whenever the bar holds exactly one entry.
 */
using PriroRel.MyViews;
using UIC.AppWindows;
using UIC.MenuModels;
using Xamarin.Forms;

namespace PriroRel.FtvAppWindows.AppHeaderTopMenu {
	class MyTopMenuBar : Grid {
		MyTopMenuBarItem _SingleMenu;
		string _SingleCaption;

		internal AppWindow OwnerAppWindow;
		Grid _MainLayout {
			get {
				return this;
			}
		}

		public MyTopMenuBar(AppWindow owner) {
			OwnerAppWindow = owner;
			_MainLayout.ColumnSpacing = UIC.Dimentions.ButtonsDiv;
			_MainLayout.VerticalOptions = LayoutOptions.Center;
		}
		public void RefreshMainMenu(RootTopMainMenu.ECase c, bool IsChannelListPresent) {
			_MainLayout.Children.Clear();
			_MainLayout.ColumnDefinitions.Clear();
			// The third argument is true when this bar belongs to a window other than the main
			// one.
			UicMenuItemList lst = RootTopMainMenu.Create(OwnerAppWindow, c, UIC.AppWindows.AppWindowsManager.MainWindow != OwnerAppWindow, IsChannelListPresent);
			foreach (UicMenuItem i in lst) {
				_MainLayout.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
				MyTopMenuBarItem itm = new MyTopMenuBarItem(i, this);
				// The column index equals the child count before the add, so entries land in
				// columns 0, 1, 2 in list order.
				FrameworkConverter.GridAdd(_MainLayout, itm, _MainLayout.Children.Count, 0);
				if (lst.Count == 1) {
					_SingleMenu = itm;
					if (!string.IsNullOrEmpty(_SingleCaption)) {
						_SingleMenu.Text = _SingleCaption;
					}
				}
			}
		}
		public void SetAppCaptionIsSingle(string caption) {
			if (_SingleMenu != null) {
				_SingleMenu.Text = caption;
			}
			_SingleCaption = caption;
		}

		internal bool DoLeft(MyTopMenuBarItem sender, bool isDown) {
			int index = _MainLayout.Children.IndexOf(sender);
			// An index below 1 covers both the first entry and a sender that is not in the bar.
			if (index < 1) {
				return false;
			}
			return OpenMenuItemByIndex(index - 1, isDown);
		}
		internal bool DoRight(MyTopMenuBarItem sender, bool isDown) {
			int index = _MainLayout.Children.IndexOf(sender);
			if (index < 0) {
				return false;
			}
			// With three entries, a sender at index 2 gives 3, which is not less than the count,
			// so there is no right neighbour.
			if (index + 1 >= _MainLayout.Children.Count) {
				return false;
			}
			return OpenMenuItemByIndex(index + 1, isDown);
		}
		bool OpenMenuItemByIndex(int index, bool isDown) {
			MyTopMenuBarItem itm = _MainLayout.Children[index] as MyTopMenuBarItem;
			if (itm == null) {
				return false;
			}
			// When isDown is false, the call only reports that a neighbour exists. When it is
			// true, popups are closed before focus moves and the menu opens.
			if (isDown) {
				PriroRel.PopupDialogs.PopupDialogsManager.CloseAll();
				PriroRel.Code.FocusManagerForms.DoRequestFocus(OwnerAppWindow, itm);
				itm.OpenMenu();
			}
			return true;
		}
	}

	class MyTopMenuBarItem : CaptionLabel {
		UicMenuItem _UicMenuItem;
		MyTopMenuBar Owner;
		public MyTopMenuBarItem(UicMenuItem sr, MyTopMenuBar owner) {
			_UicMenuItem = sr;
			Text = sr.Text;
			FontSize = UIC.Dimentions.Font_Medium;
			// Entries are keyboard-focusable only when the window uses the app-header top menu.
			if (owner.OwnerAppWindow.TopMainMenuApi is PriroRel.FtvAppWindows.AppHeaderTopMenu.TopMenuAppHeader) {
				_FormsMyControlHelper.IsFocusable = true;
				_FormsMyControlHelper.IsFocusEffect = true;
			}
			_FormsMyControlHelper.IsPressEffect = true;
			_FormsMyControlHelper.Click += OpenMenu;
			new PriroRel.Renderers.MouseOverHandler(this, _FormsMyControlHelper);
			Padding = new Thickness(UIC.Dimentions.ButtonLRPadding, 1, UIC.Dimentions.ButtonLRPadding, 1);
			Owner = owner;
		}
		public void OpenMenu() {
			UicMenuItemList lst = _UicMenuItem.DoOpeningEvent();
			// The items are rebuilt by the opening event on each call, and the position passed is
			// x 0 and y equal to this label's height.
			UIC.PlatformDepended.API.Menus.ShowContextMenu(lst, Owner.OwnerAppWindow, BaseEngine.GraphID.Current(), this, 0, this.Height);
		}
		internal bool DoLeft(bool isDown) {
			return Owner.DoLeft(this, isDown);
		}
		internal bool DoRight(bool isDown) {
			return Owner.DoRight(this, isDown);
		}
	}
}
