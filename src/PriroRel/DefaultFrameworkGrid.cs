using Xamarin.Forms;

namespace PriroRel
{
	// The program's grid: no spacing between its cells; the name tells grids apart while debugging.
	class DefaultFrameworkGrid : Grid
	{
		public string _Name;

		public DefaultFrameworkGrid(string name)
		{
			_Name = name;
			RowSpacing = 0;
			ColumnSpacing = 0;
		}
	}
}
