/*
 * Fills a stack handed in by the window with a caption row: the stack is turned horizontal and
 * gets the fake button and then the caption label, whose text SetCaption sets later. A subclass
 * turns ShowsCaption off to leave the stack untouched. OnDestroy takes both views out again.
 */
using PriroRel.MainForm.LeftCaption.Elements;
using PriroRel.MyViews;
using UIC.AppWindows;
using UIC.UIElementModels.TopButtons;
using Xamarin.Forms;

namespace PriroRel.MainForm
{
	// The caption of the left menu's page in the left top caption place, with a fake top button that keeps
	// the place as high as the toolbar; OnDestroy takes them out.
	class LeftPanelMenuCaptionForms : LeftPanelMenuCaptionBase
	{
		protected readonly AppWindow _Owner;
		protected readonly StackLayout _Place;
		readonly CaptionLabel _Caption = new CaptionLabel();
		readonly FakeTopButtonForFixHeight _FakeButton;

		public LeftPanelMenuCaptionForms(AppWindow wnd, bool isSecond, object tag, StackLayout place, AppWindow owner)
		{
			_Owner = owner;
			_Place = place;
			_FakeButton = new FakeTopButtonForFixHeight(new TopButtonsParams(null, false, owner));
			_Caption.VerticalOptions = LayoutOptions.Center;
			_Caption.HorizontalOptions = LayoutOptions.FillAndExpand;
			// ShowsCaption is virtual and read in the base constructor, so an override runs before
			// the subclass constructor's body and must not rely on state set there.
			if (ShowsCaption)
			{
				_Place.Orientation = StackOrientation.Horizontal;
				_Place.Children.Add(_FakeButton);
				_Place.Children.Add(_Caption);
			}
		}

		protected virtual bool ShowsCaption { get { return true; } }

		public void SetCaption(string caption)
		{
			_Caption.SetTextAndHideIfEmpty(caption);
		}

		public override void OnResume()
		{
		}

		public override void OnDestroy()
		{
			// Removing a view that was never added does nothing, so this also covers the variant
			// with no caption.
			_Place.Children.Remove(_Caption);
			_Place.Children.Remove(_FakeButton);
		}

		public override void OnResizeBegin(bool fromTouch)
		{
		}

		public override void OnResizeEnd()
		{
		}

		public override void UpdateState2(ELeftPanelMode mode, EVideoPanelMode videoMode)
		{
		}
	}

	// No caption (GlobalUI.bNoProgTVUI).
	class EmptyLeftPanelMenuCaptionForms : LeftPanelMenuCaptionForms
	{
		public EmptyLeftPanelMenuCaptionForms(AppWindow wnd, bool isSecond, object tag, StackLayout place, AppWindow owner)
			: base(wnd, isSecond, tag, place, owner)
		{
		}

		protected override bool ShowsCaption { get { return false; } }
	}
}
