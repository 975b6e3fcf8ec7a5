/*
 * Builds the models behind a VOD film grid. A row model wraps a slice of a node list in per-film
 * item models and exposes them to eight fixed cell slots through indexed bindings. Empty slots
 * read as null captions and logos and a transparent background. Colours, clicks, long presses and
 * mouse events are passed to the owning list view with the slot's item or node. TryAppend grows a
 * partly filled row and raises change notifications, so only the new slots rebind.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Xamarin.Forms;

namespace VOD
{
    // A film of a VOD grid row: its node; its owner (the list) gives its colour and takes its clicks.
    public class VodFilmsCollectionItemModel
    {
        public interface IOwner
        {
            Color GetColorForItemModel(VodFilmsCollectionItemModel item);
            void OnClick(VodFilmsCollectionItemModel item);
            void OnItemLongPress(VodFilmsCollectionItemModel item);
        }

        public VodNode _VodNode;

        public VodFilmsCollectionItemModel(VodNode node)
        {
            _VodNode = node;
        }
    }

    // A row of the VOD grid: up to 8 films from a list (from index _Start), each with its caption, logo and background
    // (Caption0..7, Logo0..7, BackColor0..7, bound by the row's cells). Mouse and clicks go to the list (_OwnerListView).
    internal class VodFilmsListViewItemsRawModel : INotifyPropertyChanged
    {
        public readonly PriroRel.VideoPanels.VODui.VodFilmsOverListView _OwnerListView;
        private readonly List<VodFilmsCollectionItemModel> _Items = new List<VodFilmsCollectionItemModel>();
        /// <summary>
        /// Index in the source list of this row's first film; TryAppend resumes from _Start plus
        /// the number of items held.
        /// </summary>
        private readonly int _Start;

        public event PropertyChangedEventHandler PropertyChanged;

        public VodFilmsListViewItemsRawModel(List<VodNode> items, int start, int count, PriroRel.VideoPanels.VODui.VodFilmsOverListView owner)
        {
            _OwnerListView = owner;
            _Start = start;
            // Takes at most count films, fewer when the list ends first; for example, 10 nodes
            // with start 8 and count 4 give 2 films.
            for (int i = start; i < start + count && i < items.Count; i++)
                _Items.Add(new VodFilmsCollectionItemModel(items[i]));
        }

        /// <summary>
        /// Returns the same list object as a read-only view, so it also shows films added later by
        /// TryAppend.
        /// </summary>
        public IReadOnlyList<VodFilmsCollectionItemModel> Items { get { return _Items; } }

        // Fills the row up to columns films from a longer list; start becomes the index after the row.
        public void TryAppend(List<VodNode> items, ref int start, PriroRel.VideoPanels.VODui.VodFilmsOverListView owner)
        {
            int columns = PriroRel.VideoPanels.VODui.VodFilmsListViewItemsRawView.g_ColumnsCount;
            // Example: _Start 8, 2 items, 4 columns and 20 nodes adds nodes 10 and 11 and sets
            // start to 12. A full row or an exhausted list adds nothing, but start is still set.
            for (int i = _Start + _Items.Count; i < _Start + columns && i < items.Count; i++)
            {
                _Items.Add(new VodFilmsCollectionItemModel(items[i]));
                // Each added slot raises its three bindings so that only the cell at that index
                // refreshes.
                int index = _Items.Count - 1;
                OnPropertyChanged("Caption" + index);
                OnPropertyChanged("Logo" + index);
                OnPropertyChanged("BackColor" + index);
            }
            start = _Start + _Items.Count;
        }

        private VodNode Node(int i)
        {
            // Out-of-range slots give null, so Caption and Logo yield null for empty cells.
            return i >= 0 && i < _Items.Count ? _Items[i]._VodNode : null;
        }

        private string Caption(int i)
        {
            return Node(i)?.Caption;
        }

        private ImageSource Logo(int i)
        {
            string url = Node(i)?.LogoUrl;
            if (string.IsNullOrEmpty(url))
                return null;
            // A URL beginning with http in any letter case, https included, loads from the
            // network; anything else is treated as a file path.
            return url.StartsWith("http", StringComparison.OrdinalIgnoreCase) ? ImageSource.FromUri(new Uri(url)) : ImageSource.FromFile(url);
        }

        private Color BackColor(int i)
        {
            // Slots past the last film are transparent; filled slots take whatever colour the list
            // returns for that item at the moment of reading.
            return i < _Items.Count ? _OwnerListView.GetColorForItemModel(_Items[i]) : Color.Transparent;
        }

        public string Caption0 { get { return Caption(0); } }
        public string Caption1 { get { return Caption(1); } }
        public string Caption2 { get { return Caption(2); } }
        public string Caption3 { get { return Caption(3); } }
        public string Caption4 { get { return Caption(4); } }
        public string Caption5 { get { return Caption(5); } }
        public string Caption6 { get { return Caption(6); } }
        public string Caption7 { get { return Caption(7); } }

        public ImageSource Logo0 { get { return Logo(0); } }
        public ImageSource Logo1 { get { return Logo(1); } }
        public ImageSource Logo2 { get { return Logo(2); } }
        public ImageSource Logo3 { get { return Logo(3); } }
        public ImageSource Logo4 { get { return Logo(4); } }
        public ImageSource Logo5 { get { return Logo(5); } }
        public ImageSource Logo6 { get { return Logo(6); } }
        public ImageSource Logo7 { get { return Logo(7); } }

        public Color BackColor0 { get { return BackColor(0); } }
        public Color BackColor1 { get { return BackColor(1); } }
        public Color BackColor2 { get { return BackColor(2); } }
        public Color BackColor3 { get { return BackColor(3); } }
        public Color BackColor4 { get { return BackColor(4); } }
        public Color BackColor5 { get { return BackColor(5); } }
        public Color BackColor6 { get { return BackColor(6); } }
        public Color BackColor7 { get { return BackColor(7); } }

        /// <summary>
        /// Call this when the list's colour for slot i changes; only that slot's BackColor binding
        /// is refreshed.
        /// </summary>
        public void UpdateBackground(int i)
        {
            OnPropertyChanged("BackColor" + i);
        }

        /// <summary>
        /// Clicks, long presses, mouse enters and presses on empty slots are ignored.
        /// </summary>
        public void OnClick(int i)
        {
            if (i < _Items.Count)
                _OwnerListView.OnClick(_Items[i]);
        }

        public void OnItemLongPress(int i)
        {
            if (i < _Items.Count)
                _OwnerListView.OnItemLongPress(_Items[i]);
        }

        public void OnMouseEnter(int i)
        {
            if (i < _Items.Count)
                _OwnerListView.OnMouseEnter(this, _Items[i]._VodNode, i);
        }

        /// <summary>
        /// Leave and release are forwarded for any slot, filled or not, with only the row and the
        /// index.
        /// </summary>
        public void OnMouseLeave(int i)
        {
            _OwnerListView.OnMouseLeave(this, i);
        }

        public void OnMousePress(int i)
        {
            if (i < _Items.Count)
                _OwnerListView.OnMousePress(this, _Items[i]._VodNode, i);
        }

        public void OnMouseRelease(int i)
        {
            _OwnerListView.OnMouseRelease(this, i);
        }

        /// <summary>
        /// Drops the films and every PropertyChanged subscriber; afterwards each slot reads as
        /// empty and no notifications are raised.
        /// </summary>
        public void OnDestroy()
        {
            _Items.Clear();
            PropertyChanged = null;
        }

        private void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
