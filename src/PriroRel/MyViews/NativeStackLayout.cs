using PriroRel.MyViews.Helpers;
using Xamarin.Forms;

namespace PriroRel.MyViews
{
	// A stack painted by the platform's own panel: clickable, focusable, with the press/focus/mouse-over colours
	// (unless _bNoBackColor: its background is its own, e.g. bound); inputTransparent lets touches through.
	class NativeStackLayout : StackLayout, IChangeColor
	{
		// The renderer of a layout that paints its own background.
		public interface INativeStackLayout
		{
			void MySetBackgroundColor(Color color);

			void UpdateBackgroundType(NativeGradientBackground.EBackgroundType type, bool force);
		}

		public FormsMyControlHelper _FormsMyControlHelper;

		public bool _bNoBackColor;

		Color _TempColor = JalneRia.MyColors.Transparent;

		public NativeStackLayout(bool inputTransparent = false)
		{
			InputTransparent = inputTransparent;
			Spacing = 0;
			_FormsMyControlHelper = new FormsMyControlHelper(this, JalneRia.MyColors.Transparent);
		}

		public void MySetBackgroundColor(Color color)
		{
			_TempColor = color;
			if (!_bNoBackColor)
				BackgroundColor = color;
		}

		public Color GetTempBackgroundColor()
		{
			return _TempColor;
		}
	}
}
