using PriroRel.MyViews.Helpers;
using Xamarin.Forms;

namespace PriroRel.MyViews
{
	// An image that is pressed like a button: its click, keys and effects are in _FormsMyControlHelper.
	class ImageButtonView : Image
	{
		public FormsMyControlHelper _FormsMyControlHelper;

		public ImageButtonView(bool isFocusable)
		{
			_FormsMyControlHelper = new FormsMyControlHelper(this, JalneRia.MyColors.Transparent, isFocusable);
			Aspect = Aspect.AspectFit;
		}

		public void SetFocusable(bool v)
		{
			_FormsMyControlHelper.IsFocusable = v;
		}

		// The UI image of this name (from the skin, else the original).
		public void SwitchTo(string imageName)
		{
			Source = JalneRia.UIImagesManager.MyImageFromResource(imageName);
		}
	}
}
