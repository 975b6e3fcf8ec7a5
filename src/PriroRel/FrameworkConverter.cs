using Xamarin.Forms;

// Layout helpers over Xamarin.Forms, as the platforms have them.
static class FrameworkConverter
{
	// Puts view in the grid's cell (col, row).
	public static void GridAdd(this Grid grid, View view, int col, int row)
	{
		Grid.SetColumn(view, col);
		Grid.SetRow(view, row);
		grid.Children.Add(view);
	}
}
