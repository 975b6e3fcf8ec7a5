using PriroRel.MyViews.Helpers;
using Xamarin.Forms;

namespace PriroRel.MyViews
{
	// A caption: the main colour at the medium font size. Text set through SetText…HideIfEmpty hides the label
	// when it is empty, or while bForceHide.
	class CaptionLabel : Label
	{
		public FormsMyControlHelper _FormsMyControlHelper;

		bool _bForceHide;

		// Hides the label at once (the channel info's error state); off, a text shows again.
		public bool bForceHide
		{
			get { return _bForceHide; }
			set
			{
				_bForceHide = value;
				IsVisible = !value && !string.IsNullOrEmpty(Text);
			}
		}

		public CaptionLabel()
		{
			_FormsMyControlHelper = new FormsMyControlHelper(this, JalneRia.MyColors.Transparent);
			TextColor = JalneRia.MyColors.MainColor;
			FontSize = UIC.Dimentions.Font_Medium;
			LineBreakMode = LineBreakMode.TailTruncation;
		}

		public void SetTextAndHideIfEmpty(string text)
		{
			Text = text;
			IsVisible = !bForceHide && !string.IsNullOrEmpty(text);
		}

		// The platform shows the text as the label's tooltip too.
		public void SetTextAndToolTipAndHideIfEmpty(string text)
		{
			SetTextAndHideIfEmpty(text);
		}
	}

	// A description: the second colour at the small font size.
	class DescriptionLabel : CaptionLabel
	{
		public DescriptionLabel()
		{
			TextColor = JalneRia.MyColors.SecondColor;
			FontSize = UIC.Dimentions.Font_Small;
		}
	}
}
