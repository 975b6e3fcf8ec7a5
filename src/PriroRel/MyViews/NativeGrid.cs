using Xamarin.Forms;

namespace PriroRel.MyViews
{
	// A grid drawn by the platform's own panel; inputTransparent lets touches through to what lies below.
	class NativeGrid : Grid
	{
		// The platform's panel: it captures the pointer while a drag goes on outside the grid.
		public interface INativeGridRenderer
		{
			void CapturePointer(bool capture);
		}

		public INativeGridRenderer Renderer;

		public NativeGrid(bool inputTransparent = false)
		{
			InputTransparent = inputTransparent;
			RowSpacing = 0;
			ColumnSpacing = 0;
		}
	}
}
