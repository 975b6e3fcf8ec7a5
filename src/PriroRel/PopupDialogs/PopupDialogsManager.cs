using System.Collections.Generic;
using System.Linq;

namespace PriroRel.PopupDialogs
{
	// The popups open over the windows, the last one on top: BACK closes the top one; a new display size
	// or orientation closes popup menus and lays the dialogs out again.
	static class PopupDialogsManager
	{
		static readonly List<PopupBaseDialog> g_Dialogs = new List<PopupBaseDialog>();

		internal static void OnOpen(PopupBaseDialog d)
		{
			g_Dialogs.Add(d);
		}

		internal static void OnClose(PopupBaseDialog d)
		{
			g_Dialogs.Remove(d);
		}

		// The top popup, or null.
		public static PopupBaseDialog IsAnyDialogOpened()
		{
			return g_Dialogs.LastOrDefault();
		}

		// A popup menu is open (over wnd, or over any window when null).
		public static bool IsAnyPopupMenu(UIC.AppWindows.AppWindow wnd)
		{
			return g_Dialogs.Any(d => d.IsPopupMenu && (wnd == null || d.OwnerAppWindow == wnd));
		}

		public static bool TryCloseTopDialog()
		{
			var d = IsAnyDialogOpened();
			if (d == null)
				return false;
			d.OnBack();
			return true;
		}

		public static void CloseAll()
		{
			foreach (var d in g_Dialogs.ToList())
				d.Close();
		}

		public static void OnDisplaySizeOrRotate()
		{
			foreach (var d in g_Dialogs.ToList())
			{
				if (d.IsPopupMenu)
					d.Close();
				else
					d.UpdateLayout();
			}
		}

		public static void OnRotate()
		{
			OnDisplaySizeOrRotate();
		}
	}
}
