using JalneRia;
using PriroRel.MainForm;
using PriroRel.MyViews;
using UIC;
using UIC.AppWindows;
using Xamarin.Forms;

namespace PriroRel.PopupDialogs
{
	// A popup over the whole window (in the root of its layout): a dimmed background and a centred frame
	// with the popup's content; a tap outside or BACK closes it.
	class PopupBaseDialog : DefaultFrameworkGrid
	{
		public readonly AppWindow OwnerAppWindow;
		protected readonly StackLayout _Frame = new StackLayout();
		bool _bShown;

		public PopupBaseDialog(AppWindow wnd) : base(nameof(PopupBaseDialog))
		{
			OwnerAppWindow = wnd;
			BackgroundColor = MyColors.PopupDarkBackgroundOfOtherPartOfScreen;
			_Frame.BackgroundColor = MyColors.PopupMenuBackgroundColor;
			_Frame.Padding = new Thickness(Dimentions.LeftRightBorder);
			_Frame.Spacing = Dimentions.LeftRightBorder;
			_Frame.HorizontalOptions = LayoutOptions.Center;
			_Frame.VerticalOptions = LayoutOptions.Center;
			Children.Add(_Frame);
			var tap = new TapGestureRecognizer();
			tap.Tapped += (s, e) => OnBack();
			GestureRecognizers.Add(tap);
		}

		public virtual bool IsPopupMenu { get { return false; } }

		protected void ShowPopup()
		{
			if (_bShown)
				return;
			_bShown = true;
			((PanelsLayoutManagerForms)OwnerAppWindow.PanelsLayout).AddPopupDialog(this);
			PopupDialogsManager.OnOpen(this);
			UpdateLayout();
		}

		public virtual void Close()
		{
			if (!_bShown)
				return;
			_bShown = false;
			PopupDialogsManager.OnClose(this);
			((PanelsLayoutManagerForms)OwnerAppWindow.PanelsLayout).RemovePopupDialog(this);
		}

		// BACK or a tap outside.
		public virtual void OnBack()
		{
			Close();
		}

		// The frame's width for the window's size: most of it.
		public virtual void UpdateLayout()
		{
			_Frame.WidthRequest = OwnerAppWindow.DisplayState.ScreenWidthDip * 0.8;
		}

		protected Label AddLabel(string text, bool caption)
		{
			Label l = caption ? new CaptionLabel() : new DescriptionLabel();
			l.Text = text;
			l.LineBreakMode = LineBreakMode.WordWrap;
			_Frame.Children.Add(l);
			return l;
		}

		protected TextButtonView AddButton(StackLayout row, string text, System.Action onClick)
		{
			var b = new TextButtonView(text);
			b._FormsMyControlHelper.Click += onClick;
			row.Children.Add(b);
			return b;
		}
	}
}
