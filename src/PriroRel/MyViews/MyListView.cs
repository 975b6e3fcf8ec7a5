using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BaseTypes;
using UIC.AppWindows;
using UIC.Epg;
using UIC.Helpers;
using UIC.UIElementModels;
using Xamarin.Forms;

namespace PriroRel.MyViews
{
	// The app's list: items (_Items, the flat list) shown flat or in groups, one of them marked (the running
	// event, the playing channel); a click raises OnItemClick and OnItemClick2; the owner of its item models
	// (their window and colours).
	class MyListView : ListView, ListItemModelBase.IListItemModelBaseOwner
	{
		readonly AppWindow _Owner;
		ListItemModelBase _MarkedItem;

		public List<object> _Items = new List<object>();

		public IUIKeyEvent UIKeyEvent;

		public event Action<ListItemModelBase> OnItemClick;

		public event Action<ListItemModelBase, EpgListModel.EClickSource> OnItemClick2;

		public MyListView(AppWindow owner)
		{
			_Owner = owner;
			SeparatorVisibility = SeparatorVisibility.None;
			ItemTapped += (s, e) => RaiseItemClick(e.Item as ListItemModelBase, EpgListModel.EClickSource.CLICK);
		}

		public ListItemModelBase MarkedItem { get { return _MarkedItem; } }

		public void RaiseItemClick(ListItemModelBase item, EpgListModel.EClickSource source)
		{
			if (item == null)
				return;
			OnItemClick?.Invoke(item);
			OnItemClick2?.Invoke(item, source);
		}

		// The items flat; current selected (−1: none).
		public void SetItems(List<object> items, int current, bool resetScroll, bool refresh)
		{
			_Items = items;
			IsGroupingEnabled = false;
			ItemsSource = new ObservableCollection<object>(items);
			if (current >= 0 && current < items.Count)
				IBaseListKeyImpOwner_SelectItem(current, EEnsureVisibleMode.atTop);
		}

		// The items in groups (each group a list of its items); items is the flat list, current an index in it.
		public void SetGroups(List<object> groups, List<object> items, int current)
		{
			_Items = items;
			IsGroupingEnabled = true;
			ItemsSource = groups;
			if (current >= 0 && current < items.Count)
				IBaseListKeyImpOwner_SelectItem(current, EEnsureVisibleMode.atTop);
		}

		public void SetMarkerItem(ListItemModelBase item, bool marked)
		{
			if (marked)
				_MarkedItem = item;
			else if (_MarkedItem == item)
				_MarkedItem = null;
		}

		public void IBaseListKeyImpOwner_SelectItem(int index, EEnsureVisibleMode mode = EEnsureVisibleMode.atTop)
		{
			if (index < 0 || index >= _Items.Count)
				return;
			SelectedItem = _Items[index];
			EnsureVisible(index, mode, false);
		}

		public void EnsureVisible(int index, EEnsureVisibleMode mode, bool animated)
		{
			if (index < 0 || index >= _Items.Count)
				return;
			ScrollTo(_Items[index], mode == EEnsureVisibleMode.atCenter ? ScrollToPosition.Center : ScrollToPosition.Start, animated);
		}

		public AppWindow GetAppWindow()
		{
			return _Owner;
		}

		public void OnItemClickFromItem(ListItemModelBase item)
		{
			RaiseItemClick(item, EpgListModel.EClickSource.CLICK);
		}

		// A long press goes to the click handlers with its source (the context menu's way).
		public void OnItemLongPress(ListItemModelBase item, EpgListModel.EClickSource eClickSource)
		{
			RaiseItemClick(item, eClickSource);
		}

		// An item's background: the marked one as active, else none.
		public object GetColorForItemModel(ListItemModelBase item)
		{
			return item == _MarkedItem ? JalneRia.MyColors.ActiveButNotFocusedColor : JalneRia.MyColors.Transparent;
		}

		// One row with a caption only (the empty list's "No …" line).
		public class EmptyListItemModel : ListItemModelBase
		{
			string _Caption;

			public EmptyListItemModel(MyListView owner) : base(owner)
			{
			}

			public string Caption
			{
				get { return _Caption; }
				set { _Caption = value; OnPropertyChanged(nameof(Caption)); }
			}
		}

		// The base of the list's cells: the cell's layout gets the press and focus effects, _Caption its caption.
		public class ListItemViewCellBase : ViewCell
		{
			public CaptionLabel _Caption;

			protected void AfterConstructor(View layout, bool isCpc)
			{
				layout.SetBinding(VisualElement.BackgroundColorProperty, new Binding { Path = "BackgroundColor2" });
				if (isCpc)
					layout.Margin = new Thickness(0, 0, 0, 1);
			}
		}
	}

	// The cell of an EmptyListItemModel: its caption in the middle.
	class EmptyItemCell : MyListView.ListItemViewCellBase
	{
		public EmptyItemCell()
		{
			_Caption = new CaptionLabel();
			_Caption.HorizontalTextAlignment = TextAlignment.Center;
			_Caption.Padding = new Thickness(UIC.Dimentions.LeftRightBorder);
			_Caption.SetBinding(Label.TextProperty, new Binding { Path = "Caption" });
			View = _Caption;
		}
	}
}
