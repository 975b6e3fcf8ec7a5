using Xamarin.Forms;

namespace PriroRel.MyViews
{
	class NativeStackLayout : StackLayout
	{
		// The renderer of a layout that paints its own background.
		public interface INativeStackLayout
		{
			void MySetBackgroundColor(Color color);

			void UpdateBackgroundType(NativeGradientBackground.EBackgroundType type, bool force);
		}
	}
}
