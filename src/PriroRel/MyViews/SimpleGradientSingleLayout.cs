/*
 * Puts a NativeGradientBackground first in a grid and the content after it, so the content is
 * drawn over the background in the same cell. The size and layout properties read and write that
 * grid, and the background calls go on to the background view.
 */
using Xamarin.Forms;
using static PriroRel.MyViews.NativeGradientBackground;

namespace PriroRel.MyViews
{
	// A place for one view (Content) over a background painted by the renderer (a gradient like the top bar,
	// or a plain colour); Root2 is what the parent lays out.
	class SimpleGradientSingleLayout
	{
		readonly NativeGradientBackground _Background = new NativeGradientBackground();
		readonly Grid _Root = new DefaultFrameworkGrid(nameof(SimpleGradientSingleLayout));
		View _Content;

		public SimpleGradientSingleLayout(bool gradientLikeFernandoTopBar, bool isTopBarWithEqNsButtons)
		{
			_Root.Children.Add(_Background);
			// Without the top-bar gradient the background starts as None.
			_Background.SetBackgroundType(gradientLikeFernandoTopBar ? EBackgroundType.gradientLikeFernandoTopBar : EBackgroundType.None, false);
		}

		public Grid Root2 { get { return _Root; } }

		public View Content
		{
			get { return _Content; }
			set
			{
				// Setting the same view again does nothing, so it is not taken out and put back;
				// the old view leaves the grid before the new one is added, and null just empties
				// the place.
				if (_Content == value)
					return;
				if (_Content != null)
					_Root.Children.Remove(_Content);
				_Content = value;
				if (_Content != null)
					_Root.Children.Add(_Content);
			}
		}

		public double Height { get { return _Root.Height; } }

		public LayoutOptions HorizontalOptions { get { return _Root.HorizontalOptions; } set { _Root.HorizontalOptions = value; } }

		public LayoutOptions VerticalOptions { get { return _Root.VerticalOptions; } set { _Root.VerticalOptions = value; } }

		public Thickness Padding { get { return _Root.Padding; } set { _Root.Padding = value; } }

		public void MySetBackgroundColor(Color color)
		{
			_Background.BackgroundColor = color;
			// The colour goes on the background view before the type turns to Color.
			_Background.SetBackgroundType(EBackgroundType.Color, false);
		}

		public void SetBackgroundType(EBackgroundType type)
		{
			_Background.SetBackgroundType(type, false);
		}
	}
}
