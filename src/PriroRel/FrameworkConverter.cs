using System;
using Xamarin.Forms;

// GridAdd as the grids' own method.
static class FrameworkConverterGridExtensions
{
	public static void GridAdd(this Grid grid, View view, int col, int row = 0)
	{
		FrameworkConverter.GridAdd(grid, view, col, row);
	}
}

// Layout helpers over Xamarin.Forms, as the platforms have them.
static class FrameworkConverter
{
	// Puts view in the grid's cell (col, row).
	public static void GridAdd(Grid grid, View view, int col, int row = 0)
	{
		Grid.SetColumn(view, col);
		Grid.SetRow(view, row);
		grid.Children.Add(view);
	}

	public static void GridRemove(Grid grid, View view)
	{
		grid.Children.Remove(view);
	}

	// The child goes under the grid's other children.
	public static void GridLowerChild(Grid grid, View child)
	{
		grid.LowerChild(child);
	}

	// The layout lays its children out again now.
	public static void ForceLayout(View view)
	{
		var layout = view as Layout;
		if (layout != null)
			layout.ForceLayout();
	}

	// onSized runs at each size change of the view (once it has a size). True: the view has no size yet, so what
	// depends on it waits for the first one; false: it had one, onSized ran at once.
	public static bool SetDelayedSizeChangedIfNeed(View view, Action onSized)
	{
		view.SizeChanged += (s, e) =>
		{
			if (view.Width > 0 && view.Height > 0)
				onSized();
		};
		if (view.Width > 0 && view.Height > 0)
		{
			onSized();
			return false;
		}
		return true;
	}

	public static UIC.UICRect ToUICRect(this Rectangle r)
	{
		return new UIC.UICRect(r.X, r.Y, r.Width, r.Height);
	}

	// A frame around one view, its border coloured (a PiP tile's, a tooltip's rounded one).
	public class FrameBorder : Frame
	{
		public FrameBorder()
		{
			HasShadow = false;
			Padding = new Thickness(0);
		}

		public void SetBorderColor(Color color)
		{
			BorderColor = color;
		}

		public void SetCornerRadius(float radius)
		{
			CornerRadius = radius;
		}
	}
}
