using PriroRel.MyViews.Helpers;
using Xamarin.Forms;

namespace PriroRel.MyViews
{
	// An image that is pressed like a button: its click, keys and effects are in _FormsMyControlHelper.
	class ImageButtonView : Image
	{
		public FormsMyControlHelper _FormsMyControlHelper;

		// The space around the image inside the button (the renderer keeps it).
		public Thickness Padding;

		string _ImageName;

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
			_ImageName = imageName;
			Source = JalneRia.UIImagesManager.MyImageFromResource(imageName);
		}

		// The image shown or hidden; a new name loads it.
		public void UpdateLogoImage(bool visible, string imageName)
		{
			IsVisible = visible;
			if (visible && imageName != _ImageName)
				SwitchTo(imageName);
		}

		// After the UI's scale or skin changed: the image taken again.
		public void AfterScale2()
		{
			if (_ImageName != null)
				SwitchTo(_ImageName);
		}
	}
}
