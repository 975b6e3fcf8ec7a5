/*
 * Lays views out one per grid column or row. The base class keeps each child with the length it
 * was added with, and the horizontal and vertical subclasses map the abstract definition calls
 * onto ColumnDefinitions or RowDefinitions. Adding appends a definition at the grid's current
 * count and places the view in it. Hiding sets that definition's length to 0, and showing restores
 * the stored length. Clearing removes only the views this group added, then every definition on
 * that axis.
 */
using System.Collections.Generic;
using UIC.UIElementModels;
using Xamarin.Forms;

namespace PriroRel.UIElements
{
	// A group of views in a grid, one after another: each child in a column of its own (Hor) or a row (Vert),
	// sized to it (Auto) or taking the rest (Star); a hidden child's column/row takes no space.
	abstract class MyGridGroupBase : IGroup
	{
		protected readonly Grid _Grid;
		readonly List<View> _Childs = new List<View>();
		/// <summary>
		/// Parallel to _Childs: the length each child was added with, which SetVisible restores
		/// when the child is shown again.
		/// </summary>
		readonly List<GridLength> _Lengths = new List<GridLength>();

		protected MyGridGroupBase(Grid grid)
		{
			_Grid = grid;
		}

		protected abstract int GetDefinitionsCount();
		protected abstract void AddDefinition(GridLength length);
		protected abstract void SetDefinition(int index, GridLength length);
		protected abstract void ClearDefinitions();
		protected abstract void Place(View v, int index);

		int Add(View v, GridLength length)
		{
			// The new definition's index is the count before adding, so on a grid with 2 columns
			// the view goes into column 2. If the grid already had definitions, this differs from
			// the child index returned.
			int index = GetDefinitionsCount();
			AddDefinition(length);
			Place(v, index);
			_Grid.Children.Add(v);
			_Childs.Add(v);
			_Lengths.Add(length);
			return _Childs.Count - 1;
		}

		public void AddChild(View v)
		{
			Add(v, GridLength.Auto);
		}

		public void AddStarChild(View v)
		{
			Add(v, GridLength.Star);
		}

		public int AddStarChild(View v, bool bHidden)
		{
			int i = Add(v, GridLength.Star);
			if (bHidden)
				SetVisible(i, false);
			return i;
		}

		public void ClearChilds()
		{
			foreach (var v in _Childs)
				_Grid.Children.Remove(v);
			_Childs.Clear();
			_Lengths.Clear();
			ClearDefinitions();
		}

		public int GetChildCount()
		{
			return _Childs.Count;
		}

		public object IGroup_GetChild(int index)
		{
			return _Childs[index];
		}

		public object IGroup_GetParent()
		{
			return _Grid;
		}

		public void SetVisible(int index, bool visible)
		{
			_Childs[index].IsVisible = visible;
			// The definition is found from the view's attached column or row, not from index, so
			// it stays right when the grid had definitions before the group; a hidden child gets
			// GridLength(0).
			SetDefinition(GetDefinition(_Childs[index]), visible ? _Lengths[index] : new GridLength(0));
		}

		protected abstract int GetDefinition(View v);
	}

	class MyGridGroupHor : MyGridGroupBase
	{
		public MyGridGroupHor(Grid grid) : base(grid)
		{
		}

		protected override int GetDefinitionsCount() { return _Grid.ColumnDefinitions.Count; }
		protected override void AddDefinition(GridLength length) { _Grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = length }); }
		protected override void SetDefinition(int index, GridLength length) { _Grid.ColumnDefinitions[index].Width = length; }
		protected override void ClearDefinitions() { _Grid.ColumnDefinitions.Clear(); }
		protected override void Place(View v, int index) { Grid.SetColumn(v, index); Grid.SetRow(v, 0); }
		protected override int GetDefinition(View v) { return Grid.GetColumn(v); }
	}

	class MyGridGroupVert : MyGridGroupBase
	{
		public MyGridGroupVert(Grid grid) : base(grid)
		{
		}

		protected override int GetDefinitionsCount() { return _Grid.RowDefinitions.Count; }
		protected override void AddDefinition(GridLength length) { _Grid.RowDefinitions.Add(new RowDefinition() { Height = length }); }
		protected override void SetDefinition(int index, GridLength length) { _Grid.RowDefinitions[index].Height = length; }
		protected override void ClearDefinitions() { _Grid.RowDefinitions.Clear(); }
		protected override void Place(View v, int index) { Grid.SetRow(v, index); Grid.SetColumn(v, 0); }
		protected override int GetDefinition(View v) { return Grid.GetRow(v); }
	}
}
