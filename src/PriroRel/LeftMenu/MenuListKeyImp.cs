/*
 * Builds a flat list of item views from a page group and listens to each item's key events through
 * its focus helper. A key on an item first sets the current index to that item; UP or DOWN then
 * move focus through the window's focus manager. Update can be called again when the group
 * changes. OnDestroy must be called to drop the subscriptions.
 */
using System.Collections.Generic;
using PriroRel.Code;
using PriroRel.FtvAppWindows;
using PriroRel.MyViews.Helpers;
using UIC;
using UIC.Actions;
using UIC.AppWindows;
using UIC.Helpers;
using UIC.UIElementModels;
using Xamarin.Forms;

namespace PriroRel.LeftMenu
{
	// The keys of a left menu page's items (the page group's children but the buttons row): UP/DOWN move the
	// focus to the previous/next item (round if cyclic), LEFT goes back when the page asks it.
	class MenuListKeyImp
	{
		readonly bool _bCyclic;
		readonly bool _bLeftToBack;
		readonly AppWindow _Owner;
		readonly List<View> _Items = new List<View>();
		/// <summary>
		/// Stays -1 until an item is selected or sends a key. Each key press resets it from the
		/// sender, so Move starts from the item that got the key even if focus moved some other way
		/// in between.
		/// </summary>
		int _Current = -1;

		public MenuListKeyImp(IGroup group, bool cyclic, bool horizontal, View buttonsView, bool leftToBack, AppWindow wnd)
		{
			_bCyclic = cyclic;
			_bLeftToBack = leftToBack;
			_Owner = wnd;
			Update(group, buttonsView);
		}

		public void Update(IGroup group, View buttonsView)
		{
			// Unsubscribing the old items first keeps a repeated Update from adding a second
			// handler to an item, which would move two steps per key.
			Unsubscribe();
			_Items.Clear();
			for (int i = 0; i < group.GetChildCount(); i++)
			{
				var v = group.IGroup_GetChild(i) as View;
				if (v == null || v == buttonsView)
					continue;
				_Items.Add(v);
				var h = FocusManagerForms.GetHelper(v);
				if (h != null)
					h.MyKeyPress += OnItemKeyPress;
			}
		}

		public int IBaseListKeyImpOwner_GetItemCount()
		{
			return _Items.Count;
		}

		public void IBaseListKeyImpOwner_SelectItem(int index, EEnsureVisibleMode mode)
		{
			// Out-of-range indexes do nothing, so GotoLastItem on an empty list (index -1) does
			// nothing.
			if (index < 0 || index >= _Items.Count)
				return;
			_Current = index;
			(_Owner as AppWindowForms)?.FocusManager.DoRequestFocus(_Items[index]);
		}

		public void GotoLastItem()
		{
			IBaseListKeyImpOwner_SelectItem(_Items.Count - 1, EEnsureVisibleMode.TOP);
		}

		public void OnDestroy()
		{
			Unsubscribe();
			_Items.Clear();
		}

		void Unsubscribe()
		{
			foreach (var v in _Items)
			{
				var h = FocusManagerForms.GetHelper(v);
				if (h != null)
					h.MyKeyPress -= OnItemKeyPress;
			}
		}

		void OnItemKeyPress(object sender, UICKeyEventArgs args, ref bool handled)
		{
			// Keys another handler already took, and key releases, are left alone.
			if (handled || !args.bIsDown)
				return;
			int i = _Items.IndexOf(sender as View);
			if (i < 0)
				return;
			_Current = i;
			switch (args.UpdatedKey)
			{
				case MyKeycode.DPAD_DOWN:
					// handled stays false when a non-cyclic list is already at its end.
					handled = Move(1);
					break;
				case MyKeycode.DPAD_UP:
					handled = Move(-1);
					break;
				case MyKeycode.DPAD_LEFT:
					if (_bLeftToBack)
					{
						_Owner.IUIMainApi_Back(EBackType.UIC_Back, EMenuPanelDialogButton.BACK);
						handled = true;
					}
					break;
			}
		}

		bool Move(int step)
		{
			int n = _Items.Count;
			if (n == 0)
				return false;
			int next = _Current + step;
			if (next < 0 || next >= n)
			{
				if (!_bCyclic)
					return false;
				// Wraps around: with 4 items, 3+1=4 gives (4+4)%4=0, and 0-1=-1 gives (-1+4)%4=3.
				// The step is only ±1, so next+n is never negative.
				next = (next + n) % n;
			}
			IBaseListKeyImpOwner_SelectItem(next, EEnsureVisibleMode.TOP);
			return true;
		}
	}

	// The panel with the current channel's description beside the menu.
	class ChRightDescriptionPanel : ChRightDescriptionPanelBase
	{
		public ChRightDescriptionPanel(AppWindow wnd) : base(wnd)
		{
		}
	}
}
