// Stand-in for Xamarin.Forms (not served here): ListView with its items, templates and selection, cells and
// DataTemplate. The platform makes a list's cells from its template; a cell's view takes the cell's binding
// context. Selecting an item raises ItemSelected.
using System;
using System.Collections;

namespace Xamarin.Forms
{
    public class ElementTemplate
    {
        readonly Type _Type;

        internal ElementTemplate(Type type)
        {
            _Type = type;
        }

        public object CreateContent()
        {
            return Activator.CreateInstance(_Type);
        }
    }

    public class DataTemplate : ElementTemplate
    {
        public DataTemplate(Type type) : base(type)
        {
        }
    }

    public abstract class Cell : Element
    {
    }

    public class ViewCell : Cell
    {
        View _View;

        public View View
        {
            get { return _View; }
            set
            {
                if (_View == value)
                    return;
                if (_View != null)
                    RemoveLogicalChild(_View);
                _View = value;
                if (value != null)
                    InsertLogicalChild(0, value);
            }
        }
    }

    public abstract class ItemsView<TVisual> : View where TVisual : BindableObject
    {
        /// <summary>
        /// In this stub, setting ItemsSource builds nothing. In Xamarin.Forms it is a bindable
        /// property, and a new source rebuilds the list's items.
        /// </summary>
        public IEnumerable ItemsSource { get; set; }
        public DataTemplate ItemTemplate { get; set; }
    }

    public enum ListViewSelectionMode
    {
        None,
        Single
    }

    public class SelectedItemChangedEventArgs : EventArgs
    {
        public SelectedItemChangedEventArgs(object selectedItem)
        {
            SelectedItem = selectedItem;
        }

        public object SelectedItem { get; private set; }
    }

    public class ListView : ItemsView<Cell>
    {
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create("SelectedItem", typeof(object), typeof(ListView));

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public ListViewSelectionMode SelectionMode { get; set; } = ListViewSelectionMode.Single;
        public bool HasUnevenRows { get; set; }
        public bool IsGroupingEnabled { get; set; }
        public DataTemplate GroupHeaderTemplate { get; set; }

        public SeparatorVisibility SeparatorVisibility { get; set; }

        public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;
        public event EventHandler<ItemTappedEventArgs> ItemTapped;

        // The platform scrolls the item into view; nothing to scroll without one.
        public void ScrollTo(object item, ScrollToPosition position, bool animated)
        {
        }

        // A tap on an item (the platform's): it becomes the selected item, then ItemTapped.
        public void SendItemTapped(object item)
        {
            // This stub does not check SelectionMode, so even with None the item is selected and
            // ItemSelected is raised. Xamarin.Forms leaves the selection alone in that mode.
            SelectedItem = item;
            ItemTapped?.Invoke(this, new ItemTappedEventArgs(item));
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == SelectedItemProperty.PropertyName)
                ItemSelected?.Invoke(this, new SelectedItemChangedEventArgs(SelectedItem));
        }
    }

    public enum SeparatorVisibility
    {
        Default,
        None
    }

    public enum ScrollToPosition
    {
        MakeVisible,
        Start,
        Center,
        End
    }

    public class ItemTappedEventArgs : EventArgs
    {
        public ItemTappedEventArgs(object item)
        {
            Item = item;
        }

        public object Item { get; private set; }
    }
}
