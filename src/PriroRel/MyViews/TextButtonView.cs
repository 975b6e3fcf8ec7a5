/*
 * Sets up a centred label with the app's button colours, the medium font and border padding; the
 * helper gets the same background colour as the label, and a null text leaves the button empty.
 */
using PriroRel.MyViews.Helpers;
using Xamarin.Forms;

namespace PriroRel.MyViews
{
	// A button of text: its click, keys, focus and press effects in _FormsMyControlHelper.
	class TextButtonView : Label
	{
		public FormsMyControlHelper _FormsMyControlHelper;

		public TextButtonView(string text = null)
		{
			_FormsMyControlHelper = new FormsMyControlHelper(this, JalneRia.MyColors.TextButtonBackground, true);
			BackgroundColor = JalneRia.MyColors.TextButtonBackground;
			TextColor = JalneRia.MyColors.MainColor;
			FontSize = UIC.Dimentions.Font_Medium;
			HorizontalTextAlignment = TextAlignment.Center;
			VerticalTextAlignment = TextAlignment.Center;
			Padding = new Thickness(UIC.Dimentions.LeftRightBorder);
			Text = text;
		}
	}
}
