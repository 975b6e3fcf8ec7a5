using System;
using BaseTypes;
using UIC;
using UIC.AppWindows;
using UIC.PlatformDepended;
using UIC.PopupDialogs;
using Xamarin.Forms;
using static CPC.PlatformDepended;

namespace PriroRel.PopupDialogs
{
	// A dialog of the app's UI elements, by its id, with the dialog's parameters: the caption, the text and
	// the buttons the parameters give (OK with OKEvent, the custom one with CustomText and CustomEvent, and Cancel).
	class PopupBaseUIElementsDlg : PopupBaseDialog
	{
		readonly StackLayout _ButtonsRow = new StackLayout() { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.End };
		DialogParams _Params;

		public EUIElementsDialogID DialogID { get; private set; }

		public PopupBaseUIElementsDlg(AppWindow wnd) : base(wnd)
		{
		}

		public void Show(EUIElementsDialogID id, DialogParams p)
		{
			DialogID = id;
			_Params = p;
			if (!string.IsNullOrEmpty(p.Caption))
				AddLabel(p.Caption, true);
			if (!string.IsNullOrEmpty(p.Text))
				AddLabel(p.Text, false);
			AddButton(_ButtonsRow, CPC.Loc.g.GetString("Button_OK"), () => OnButton(p.OKEvent));
			if (!string.IsNullOrEmpty(p.CustomText))
				AddButton(_ButtonsRow, p.CustomText, () => OnButton(p.CustomEvent));
			AddButton(_ButtonsRow, CPC.Loc.g.GetString("Button_Cancel"), () => OnButton(null));
			_Frame.Children.Add(_ButtonsRow);
			ShowPopup();
		}

		void OnButton(PriroRel.SimpleEventHandler ev)
		{
			Close();
			ev?.Invoke();
		}

		// The buttons row as wide as the dialog's content: each button an equal share of the width, spacing between.
		public static void UpdateButtonsWidths2(View content, StackLayout buttons, bool bOnlyIfWider, double spacing)
		{
			int n = buttons.Children.Count;
			if (n == 0 || content.Width <= 0)
				return;
			double w = (content.Width - spacing * (n - 1)) / n;
			foreach (var b in buttons.Children)
			{
				if (bOnlyIfWider && b.Width >= w)
					continue;
				b.WidthRequest = w;
			}
		}
	}

	// A short text over the window for a moment (the caller closes it).
	class PopupToolTipTextMessage : PopupBaseDialog
	{
		public PopupToolTipTextMessage(AppWindow wnd) : base(wnd)
		{
			InputTransparent = true;
		}

		// false when there is no window to show it over.
		public bool Show(string text)
		{
			if (OwnerAppWindow == null)
				return false;
			AddLabel(text, false);
			ShowPopup();
			return true;
		}
	}

	// A list to pick one item from; the current one marked.
	class PopupCustomListMenu : PopupBaseDialog
	{
		public PopupCustomListMenu(AppWindow wnd) : base(wnd)
		{
		}

		public override bool IsPopupMenu { get { return true; } }

		public void Show(System.Collections.Generic.List<string> list, int current, string caption, string name, SelectItemEventHandler onSelect, bool notReturnFocusAfterSelect)
		{
			if (!string.IsNullOrEmpty(caption))
				AddLabel(caption, true);
			for (int i = 0; i < list.Count; i++)
			{
				int index = i;
				var b = AddButton(_Frame, (i == current ? "• " : "") + list[i], () =>
				{
					Close();
					onSelect?.Invoke(index);
				});
			}
			ShowPopup();
		}
	}
}
