using System;
using System.Collections.Generic;
using BaseEngine;
using ChList;
using PriroRel.PopupDialogs;
using UIC.AppWindows;
using UIC.MenuModels;

namespace PriroRel.PlatformDependedCode
{
	// Context menus drawn by the app itself (where the platform has none of its own): a popup list of the
	// menu's items; an item with a submenu opens it, another runs its action.
	class MyMenuPopupImplementation : UIC.PlatformDepended.IMenus
	{
		readonly Dictionary<object, EventHandler> _OpeningHandlers = new Dictionary<object, EventHandler>();
		readonly Dictionary<object, UicMenuItemList> _Menus = new Dictionary<object, UicMenuItemList>();

		public override void ShowContextMenu(UicMenuItemList uicMenuList, AppWindow wnd, GraphID graphID, object view, double x, double y)
		{
			new PopupMenu(wnd).Show(uicMenuList);
		}

		// A long touch or the right button on the view builds its menu (onOpening) and shows it.
		public override void InitContextMenu(object view, EventHandler onOpening)
		{
			_OpeningHandlers[view] = onOpening;
			var helper = Code.FocusManagerForms.GetHelper(view as Xamarin.Forms.View);
			if (helper != null)
				helper.CallContextMenu += source => OpenContextMenu(view);
		}

		public override void ConvertAndSetContextMenu(UicMenuItemList list, object view, Node currentNode, GraphID graphID)
		{
			_Menus[view] = list;
		}

		void OpenContextMenu(object view)
		{
			EventHandler onOpening;
			if (_OpeningHandlers.TryGetValue(view, out onOpening))
				onOpening?.Invoke(view, EventArgs.Empty);
			UicMenuItemList menu;
			if (_Menus.TryGetValue(view, out menu) && menu != null)
				new PopupMenu(AppWindowsManager.CurrentWindow).Show(menu);
		}

		public override void OnMainFormInit()
		{
		}

		// The popup list of a menu.
		class PopupMenu : PopupBaseDialog
		{
			public PopupMenu(AppWindow wnd) : base(wnd)
			{
			}

			public override bool IsPopupMenu { get { return true; } }

			public void Show(UicMenuItemList list)
			{
				for (int i = 0; i < list.Count; i++)
				{
					var item = list[i];
					if (item.IsDiv)
						continue;
					int index = i;
					var b = AddButton(_Frame, (item.IsCheckable && item.Checked ? "✓ " : "") + item.Text, () =>
					{
						Close();
						if (item.IsOpeningEventPresent)
						{
							var sub = item.DoOpeningEvent();
							if (sub != null)
								new PopupMenu(OwnerAppWindow).Show(sub);
						}
						else
							item.RaiseAction(index);
					});
					b.IsEnabled = item.bEnabled;
				}
				ShowPopup();
			}
		}
	}
}
