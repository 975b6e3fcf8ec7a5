/*
 * Builds a grid of window header buttons only when the global setting asks for them and the window
 * either has no usable header API or this is the app header; otherwise _WindowHeaderButtons stays
 * null. The grid hides whenever the app header is visible, and it resizes its buttons when the
 * font size changes. Two handlers do this work, and OnDestroy detaches them.
 */
using PriroRel.MyViews;
using PriroRel.UIElements;
using UIC.AppWindows;
using UIC.Layouts;
using UIC.UIElementModels;
using UIC.UIElementModels.TopButtons;
using Xamarin.Forms;
using CPC.Customization;
using UIC.PlatformDepended;
using UIC;
using System.Collections.Generic;

namespace PriroRel.FtvAppWindows.FtvTopMainMenu {
	public class WindowHeaderButtons {
		AppWindow OwnerAppWindow;
		public Grid _WindowHeaderButtons;
		UIC.UIElementModels.TopButtons.TopButtonsParams _TopButtonsParams;
		List<UIC.UIElementModels.TopButtons.TopButtonBase> _AllButtons = new List<UIC.UIElementModels.TopButtons.TopButtonBase>();

		public WindowHeaderButtons(bool expand, bool needPadding, AppWindow wnd, bool isAppHeader = false) {
			OwnerAppWindow = wnd;
			bool bNeedMenuForAppHeader = false;
			if ((GlobalUI.bNeedMinFullscreenAndCloseButtons || bNeedMenuForAppHeader) && (!wnd.AppWindowHeaderApi.IsPossible() || isAppHeader)) {
				_WindowHeaderButtons = new DefaultFrameworkGrid("wndbuttons");
				if (needPadding) {
					_WindowHeaderButtons.Padding = new Thickness(UIC.Dimentions.LeftRightBorder);
				}
				_WindowHeaderButtons.ColumnSpacing = UIC.Dimentions.ToolBarButtonDiv_Small;
				var grp = new PriroRel.UIElements.MyGridGroupHor(_WindowHeaderButtons);
				if (expand) {
					// The star-sized move area is added before the buttons and takes the spare
					// width.
					grp.AddStarChild(new WindowMoveTouchReceiverView(wnd), false);
				}
				_TopButtonsParams = new UIC.UIElementModels.TopButtons.TopButtonsParams(null, false, wnd);
				new WindowButtonsHelper().Create(
					_AllButtons, grp, _TopButtonsParams,
						isAppHeader ? WindowButtonsHelper.EOwner.TopMenuHeaderAppButtons : WindowButtonsHelper.EOwner.TopMenuHeaderWndButtons,
					bAllowUnfocusableButtons: true
					);
				// Visibility is the inverse of the app header's visibility, set now and kept in
				// step by the handler.
				_WindowHeaderButtons.IsVisible = !AppMainWindowManager._m.bVisibleAppHeader;
				AppMainWindowManager._m.OnVisibleAppHeaderChanged += _m_OnVisibleAppHeaderChanged;
				UIC.Dimentions.OnUpdateFontSize += Dimentions_OnUpdateFontSize;
			}
		}
		public void OnDestroy() {
			if (GlobalUI.bNeedMinFullscreenAndCloseButtons) {
				UIC.Dimentions.OnUpdateFontSize -= Dimentions_OnUpdateFontSize;
				AppMainWindowManager._m.OnVisibleAppHeaderChanged -= _m_OnVisibleAppHeaderChanged;
			}
		}

		void Dimentions_OnUpdateFontSize() {
			// The parameters are recomputed before any button reads them to size itself.
			_TopButtonsParams.Set();
			foreach (var i in _AllButtons) {
				i.SetSizeAndMargin();
			}
		}
		void _m_OnVisibleAppHeaderChanged(bool vis) {
			_WindowHeaderButtons.IsVisible = !vis;
		}
	}
}
