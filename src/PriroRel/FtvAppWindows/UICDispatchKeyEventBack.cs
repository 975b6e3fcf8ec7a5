/*
 * Adapter that answers the app window's key-dispatch questions by forwarding them to this window's
 * focus manager and the global popup dialog manager.
 */
using PriroRel.Code;
using PriroRel.PopupDialogs;
using UIC.AppWindows;
using UIC.Helpers;
using UIC.MenuModels;
using Xamarin.Forms;

namespace PriroRel.FtvAppWindows {
	class UICDispatchKeyEventBack : AppWindow.IDispatchKeyEventBack {
		AppWindowForms OwnerAppWindow;
		
		public UICDispatchKeyEventBack(AppWindowForms ownerAppWindow) {
			OwnerAppWindow = ownerAppWindow;
		}
		public bool DispatchKeyEvent_IsTextInFocus() {
			return OwnerAppWindow.FocusManager.IsTextInFocus();
		}
		public bool DispatchKeyEvent_NotFocused() {
			return !OwnerAppWindow.FocusManager.IsReallyFocused();
		}
		public bool DispatchKeyEvent_TryCloseTopDialog() {
			return PopupDialogsManager.TryCloseTopDialog();
		}
		public bool DispatchKeyEvent_IsAnyPopupDialog() {
			// A dialog counts as open when the lookup returns any non-null result.
			return PopupDialogsManager.IsAnyDialogOpened() != null;
		}
		public bool MyKeyProcessor2(UICKeyEventArgs args) {
			bool bNeedTextRedraw;
			// The redraw flag from the focus manager is dropped, and only whether the key was
			// handled is returned.
			return OwnerAppWindow.FocusManager.MyKeyProcessor(args, out bNeedTextRedraw);
		}
		public bool FocusSearch(bool toLeft) {
			if (toLeft) {
				return OwnerAppWindow.FocusManager.DoFindLeft(true);
			}
			else {
				return OwnerAppWindow.FocusManager.DoFindRight(true);
			}
		}
	}
}
