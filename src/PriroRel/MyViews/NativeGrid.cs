using Xamarin.Forms;

namespace PriroRel.MyViews
{
	// A grid drawn by the platform's own panel; inputTransparent lets touches through to what lies below.
	class NativeGrid : Grid
	{
		public NativeGrid(bool inputTransparent = false)
		{
			InputTransparent = inputTransparent;
			RowSpacing = 0;
			ColumnSpacing = 0;
		}
	}
}
