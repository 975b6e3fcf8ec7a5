/*
 * A Xamarin.Forms list hosted on WPF that shows VOD films as a grid by packing several films into
 * each list row. VodFilmsOverListView derives a column count (1..8) from its width and stores it
 * in the static g_ColumnsCount, which the row template reads when it builds its cells. It then
 * wraps slices of the flat VodNode list in VodFilmsListViewItemsRawModel rows. Selection, hover
 * and press are kept as VodNode references, and a flat index i maps to row i / _ColumnCount and
 * column i % _ColumnCount. Cell colours come from GetColorForItemModel, while keys, clicks and
 * long presses are passed on to the model's owner.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CPC.Loc;
using static CPC.PlatformDepended;
using PriroRel.Code;
using PriroRel.FtvAppWindows;
using System.Threading.Tasks;
using PriroRel.MyViews;
using JalneRia;
using UIC;
using UIC.Actions;
using UIC.AppWindows;
using UIC.Epg;
using UIC.Helpers;
using static UIC.PlatformDepended.API;
using UIC.UIElementModels;
using Xamarin.Forms;
using Xamarin.Forms.Platform.WPF;
using ListView = Xamarin.Forms.ListView;
using UserControl = System.Windows.Controls.UserControl;
using ScaleTransform = System.Windows.Media.ScaleTransform;
using VOD;
using System.Linq;

namespace PriroRel.VideoPanels.VODui {
    #region UI elements

    /// <summary>
    /// The row template builds one VodCell per column; the count comes from g_ColumnsCount at
    /// construction time.
    /// </summary>
    class VodFilmsListViewItemsRawView : ViewCell
    {
        /// <summary>
        /// This is shared by every row view, so it must hold the current column count before the
        /// template creates rows; SetVodsItems sets it before it assigns ItemTemplate.
        /// </summary>
        public static int g_ColumnsCount = 1;

        #region Vod Cell

        /// <summary>
        /// One film slot inside a row; _Index is the column and selects which indexed properties of
        /// the row model this cell binds to.
        /// </summary>
        class VodCell : NativeStackLayout
        {
            private int _Index;

            public CaptionLabel _Caption = new CaptionLabel();
            public Image _LogoView = new Image();
            private StackLayout _MainLayout;

            public VodCell(int index)
            {
                _Index = index;
                Padding = new Thickness(0, UIC.Dimentions.LabelLeft, 0, UIC.Dimentions.LabelLeft);

                HorizontalOptions = LayoutOptions.FillAndExpand;

                SizeChanged += VodCell_SizeChanged;
                _bNoBackColor = true;

                InputTransparent = false;

                _LogoView.Aspect = Aspect.AspectFit;
                _LogoView.InputTransparent = false;
                // The binding path carries the column index ("Logo0", "Logo1", ...), so the row
                // model must expose one Logo, Caption and BackColor property per column.
                _LogoView.SetBinding(Image.SourceProperty, new Binding("Logo" + index));
                
                _LogoView.HeightRequest = UIC.Dimentions.VodFilmLogoHeight;
                // The logo box is 4:3, based on the configured logo height.
                _LogoView.WidthRequest = UIC.Dimentions.VodFilmLogoHeight * 4 / 3;

                Orientation = StackOrientation.Vertical;
                
                _Caption.HorizontalTextAlignment = TextAlignment.Start;
                _Caption.LineBreakMode = LineBreakMode.TailTruncation;
                HeightRequest = UIC.Dimentions.VodFilmLogoHeight;
                _Caption.HeightRequest = UIC.Dimentions.VodFilmLogoHeight;

                // This is a first estimate of the caption width; VodCell_SizeChanged replaces it
                // once the real widths are known.
                _Caption.WidthRequest = UIC.Dimentions.VodFilmLogoPortretWidth - _LogoView.WidthRequest-UIC.Dimentions.LeftRightBorder;

                _MainLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Children =
                    {
                        _LogoView,
                        _Caption}
                };
                _MainLayout.Spacing = UIC.Dimentions.LeftRightBorder;

                Children.Add(_MainLayout);

                _Caption.FontSize = UIC.Dimentions.VodFilmFondSize;
                _Caption.Margin = new Thickness(0);
                _Caption.SetBinding(Label.TextProperty, new Binding("Caption" + index));
                _Caption.InputTransparent = false;


                // Clicks and context-menu requests from the helper go through the binding context
                // to the row model together with this cell's column index.
                _FormsMyControlHelper.CallContextMenu += OnCallContextMenu;
                _FormsMyControlHelper.Click += OnClick;
                _FormsMyControlHelper.IsFocusable = false;
                _FormsMyControlHelper.IsFocusEffect = false;
                _FormsMyControlHelper.IsPressEffect = false;
                SetBinding(VisualElement.BackgroundColorProperty, new Binding("BackColor" + index));
            }

            

            /// <summary>
            /// This is a one-time setup guard: SizeChanged can fire repeatedly, and without the
            /// guard the mouse handlers would be attached again on every resize.
            /// </summary>
            private bool _bInited;

            private void VodCell_SizeChanged(object sender, EventArgs e)
            {
                if (_bInited)
                    return;

                _bInited = true;
                // The caption takes the width left in the row after the logo and the spacing.
                _Caption.WidthRequest = _MainLayout.Width - _MainLayout.Spacing - _LogoView.Width;

                // Hover and press are tracked on the native WPF image that the renderer created
                // for the logo, with mouse events hooked directly on it.
                System.Windows.Controls.Image uiImageControl = (System.Windows.Controls.Image)Platform.GetRenderer(_LogoView).GetNativeElement();
                uiImageControl.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                uiImageControl.VerticalAlignment = System.Windows.VerticalAlignment.Center;

                uiImageControl.MouseEnter += Control_MouseEnter;
                uiImageControl.MouseLeave += Control_MouseLeave;
                uiImageControl.MouseLeftButtonDown += _Control_MouseLeftButtonDown;
                uiImageControl.MouseLeftButtonUp += _Control_MouseLeftButtonUp;
            }

            private void Control_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
            {
                // The binding context is read when the event fires, so the event reaches whichever
                // row model is bound at that moment; with no row model bound, it is ignored.
                var item = BindingContext as VodFilmsListViewItemsRawModel;
                item?.OnMouseLeave(_Index);
            }

            private void Control_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
            {
                var item = BindingContext as VodFilmsListViewItemsRawModel;
                item?.OnMouseEnter(_Index);
            }

            private void _Control_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
            {
                var item = BindingContext as VodFilmsListViewItemsRawModel;
                item?.OnMousePress(_Index);
            }

            private void _Control_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
            {
                var item = BindingContext as VodFilmsListViewItemsRawModel;
                item?.OnMouseRelease(_Index);
            }



            //-------------------------------------------------------------
            void OnCallContextMenu(EpgListModel.EClickSource eClickSource)
            {
                var item = BindingContext as VodFilmsListViewItemsRawModel;
                if (item != null)
                {
                    (item._OwnerListView._Model.OwnerAppWindow as AppWindowForms).FocusManager.DoAsyncRequestFocus(this);
                    item.OnItemLongPress(_Index);
                }
            }
            private void OnClick()
            {
                var item = BindingContext as VodFilmsListViewItemsRawModel;
                if (item != null)
                {
                    (item._OwnerListView._Model.OwnerAppWindow as AppWindowForms).FocusManager.DoAsyncRequestFocus(this);
                    item.OnClick(_Index);
                }
            }
            #endregion


        }
        public VodFilmsListViewItemsRawView()
        {
            // A grid of g_ColumnsCount equal star-width columns, each holding one VodCell in grid
            // row 0.
            var m = new DefaultFrameworkGrid("vf");
            m.ColumnSpacing = Dimentions.LabelLeft;
            m.HorizontalOptions = LayoutOptions.FillAndExpand;
            for (int i=0;i<g_ColumnsCount;i++)
                m.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });

            for (int i = 0; i < g_ColumnsCount; i++)
            {
                FrameworkConverter.GridAdd(m, new VodCell(i), i, 0);
            }

            View = m;
        }
    }
    class VodFilmsOverListView : ListView,
        IVodCollectionModelView, 
        IMyFocusable ,
        FtvPopupMenus.IVodContextMenuOwner,
        VodFilmsCollectionItemModel.IOwner
    {
        /// <summary>
        /// The selected, hovered and pressed films are kept as node references and compared by
        /// reference in GetColorForItemModel.
        /// </summary>
        VOD.VodNode _SelectedVodItem;
        VOD.VodNode _MouseOverVodItem;
        VOD.VodNode _MousePressVodItem;
        
        private List<VOD.VodNode> _VodItems = new List<VOD.VodNode>();
        /// <summary>
        /// This lock guards _VodItems and the node references against the deferred selection that
        /// SetVodsItems queues onto the UI thread.
        /// </summary>
        private object _csVodItems = new object();
        internal VodCollectionModel _Model;

        public ObservableCollection<VodFilmsListViewItemsRawModel> _ItemsModels =
            new ObservableCollection<VodFilmsListViewItemsRawModel>();
        /// <summary>
        /// Starting at -1 makes the first size change always count as a column change.
        /// </summary>
        private int _ColumnCount=-1;
        /// <summary>
        /// True while the empty-list placeholder is shown; the next SetVodsItems then rebuilds
        /// fully.
        /// </summary>
        private bool _bEmptyListMode;
        private bool _bInited;

        public VodFilmsOverListView(VodCollectionModel m, IGroup place)
        {
            _Model = m;
            SelectionMode = ListViewSelectionMode.Single;
            HasUnevenRows = false;
            SizeChanged += VodFilmsOverListView_SizeChanged;
            BackgroundColor = MyColors.Transparent;

            VerticalOptions = LayoutOptions.FillAndExpand;

            place.AddChild(this);

            // A second SizeChanged handler installs the VOD context menu once, on the first size
            // change.
            SizeChanged += SetContextMenuOnFirstSize;
        }

        private void SetContextMenuOnFirstSize(object sender, EventArgs e)
        {
            if (!_bInited)
            {
                _bInited = true;
                FtvPopupMenus.SetVodContextMenu(this,this,_Model.OwnerAppWindow);
            }
}

        private double GetFilmWidth()

        {
            return Dimentions.VodFilmLogoPortretWidth;
        }
        private void VodFilmsOverListView_SizeChanged(object sender, EventArgs e)
        {
            // Example: width 1000 and film width 240 give 4 columns, capped at 8; only a change in
            // the count triggers the rebuild below.
            var cc = (int)(Width / GetFilmWidth());
            if (cc > 8)
                cc = 8;
            if (cc != _ColumnCount)
            {
                _ColumnCount = cc;
                lock (_csVodItems)
                {
                // The rebuild reuses the current list and keeps the selection by passing its
                // index.
                SetVodsItems(true, _VodItems, _VodItems.IndexOf(_SelectedVodItem));
            }
        }
        }

        void ClearModelItems()
        {
            // Each row model gets OnDestroy before the rows are discarded.
            if (_ItemsModels != null)
                foreach (var item in _ItemsModels)
                {
                    item.OnDestroy();
                }
        }
        public void SetVodsItems(bool isFirst, List<VOD.VodNode> items,int newSelected)
        {
            // The count is held between 1 and 8. Examples: width 1000 / 240 gives 4; width 100
            // gives 0, which becomes 1.
            int columnCount = Math.Max(1, Math.Min(8,(int) (Width / GetFilmWidth())));
            // Rows are slices that depend on the column count, so a new count, or leaving the
            // placeholder, forces a full rebuild.
            if (columnCount!=_ColumnCount || _bEmptyListMode)
                isFirst=true;
            // The static count is set before the template instantiates rows, so new row views get
            // the right number of cells.
            VodFilmsListViewItemsRawView.g_ColumnsCount = _ColumnCount = columnCount;

            ObservableCollection<VodFilmsListViewItemsRawModel> coll;
            if (isFirst || _ItemsModels == null)
            {
                coll = new ObservableCollection<VodFilmsListViewItemsRawModel>();
            // ItemsSource is detached before the old row models are destroyed.
            ItemsSource = null;

                ClearModelItems();
            }
            else
                coll = _ItemsModels;

            int count = items.Count;
            _bEmptyListMode = count == 0;
            int start = 0;
            // Appending to existing rows: start assumes every existing row is full, and TryAppend
            // on the last row gets the list and start by reference, so it can fill that row and
            // move start.
            if (coll.Count > 0)
            {
                start = coll.Count * _ColumnCount;
                coll[coll.Count - 1].TryAppend(items, ref start, this);
            }
            // Each new row wraps up to _ColumnCount items beginning at i. Example: 10 items and 4
            // columns give rows starting at 0 (4 items), 4 (4 items) and 8 (2 items).
            for (int i = start; i < count; i+=_ColumnCount)
            {
                coll.Add(new VodFilmsListViewItemsRawModel(items, i, Math.Min(count-i,_ColumnCount), this));
            }

            // The template and source changes below are grouped between BatchBegin and
            // BatchCommit.
            BatchBegin();
            if (_bEmptyListMode)
            {


                // An empty list shows a single placeholder row with the localized "VOD_Empty"
                // caption, using the EmptyItemCell template.
                MyListView.EmptyListItemModel model = new MyListView.EmptyListItemModel(null)
            {
                    Caption = g.GetString("VOD_Empty")
                            };
                List<object> l = new List<object>();
                l.Add(model);

                ItemTemplate = new DataTemplate(typeof(EmptyItemCell));
                lock (_csVodItems)
                {
                    _MouseOverVodItem = null;
                    _MousePressVodItem = null;
                    // _ItemsModels is emptied, so the selection step after BatchCommit is skipped.
                    _ItemsModels = new ObservableCollection<VodFilmsListViewItemsRawModel>();
                    ItemsSource = l;
                    _VodItems = items;
                }
            }
            else if (isFirst)
            {
                ItemTemplate = new DataTemplate(typeof(VodFilmsListViewItemsRawView));

                lock (_csVodItems)
                {
                    _MouseOverVodItem = null;
                    _MousePressVodItem = null;
                    _VodItems = items;
                }
                // The new collection is bound only after the row template has been set.
                _ItemsModels = coll;
                ItemsSource = _ItemsModels;
            }
            else
            {
                // In incremental mode the rows were already added to the bound collection above,
                // so only the flat list reference is swapped.
                lock (_csVodItems)
                {
                    _VodItems = items;
                }
            }
            
            BatchCommit();
            if (_ItemsModels.Count > 0)
            {
                // The selection is deferred through Task.Run and then back to the UI thread, so it
                // runs after the list has taken the new source. Exceptions are swallowed because
                // the list can change in the meantime.
                Task.Run(()=>
                {
                    Sync.UIRunAsync(() =>
                    {
                        try
                        {
                            lock (_csVodItems)
                            {
                                SelectItemByIndex(newSelected, true);
                            }
                        }
                        catch
                        {
                            //sth changed in the lits in parallel
                        }
                    });
                });
            }
        }

        private void SelectItemByIndex(int index,bool scroll)
        {
            // An out-of-range index, including -1 from IndexOf, leaves the selection unchanged.
            if (index < 0 || index >= _VodItems.Count)
                return;

            VOD.VodNode oldsel = _SelectedVodItem;
            lock (_csVodItems)
            {
                _SelectedVodItem = (index >= 0 && index < _VodItems.Count) ? _VodItems[index] : null;
            }

            // The row model is selected, because the list items are rows, not films.
            int modelIndex = index / _ColumnCount;
            SelectedItem = _ItemsModels[modelIndex];

            // The old cell is repainted so its focus colour clears; the new selection's cell is
            // repainted after it.
            if (oldsel!=null)
            {
                int oldIndex = _VodItems.IndexOf(oldsel);
                if (oldIndex >= 0)
                {
                    modelIndex = oldIndex / _ColumnCount;
            _ItemsModels[modelIndex].UpdateBackground(oldIndex%_ColumnCount);
                }
            }

            if (_SelectedVodItem!=null)
            {
                modelIndex = index / _ColumnCount;
                _ItemsModels[modelIndex].UpdateBackground(index%_ColumnCount);
            }
            if (scroll)
            {
                // Scrolling uses the native WPF ListView's ScrollIntoView on its selected item.
                var vr = Platform.GetRenderer(this);
                if (vr != null)
                {
                    var uiControl = vr.GetNativeElement() as System.Windows.Controls.ListView;
                    uiControl?.ScrollIntoView(uiControl.SelectedItem);
                }
            }
        }
        #region VodCollectionModelView:        

        /// <summary>
        /// Hover, press and release each update their reference and then repaint the cell; the row
        /// model supplies the column index.
        /// </summary>
        public void OnMouseEnter(VodFilmsListViewItemsRawModel row, VodNode item,int index)
        {
            _MouseOverVodItem = item;
            row.UpdateBackground(index);
        }
        public void OnMouseLeave(VodFilmsListViewItemsRawModel row,int index)
        {
            _MouseOverVodItem = null;
            row.UpdateBackground(index);
            // If the pointer leaves while pressing, the press is dropped and the pressed cell is
            // repainted. That cell may sit in another row, so its position is looked up in the
            // flat list.
            if (_MousePressVodItem!=null)
            {
                index=_VodItems.IndexOf(_MousePressVodItem);
                _MousePressVodItem = null;
                if (index>=0)
                {
                            _ItemsModels[index / _ColumnCount].UpdateBackground(index % _ColumnCount);
                }
            }
        }
        public void OnMousePress(VodFilmsListViewItemsRawModel row, VodNode item, int index)
        {
            _MousePressVodItem = item;
            row.UpdateBackground(index);
        }

        public void OnMouseRelease(VodFilmsListViewItemsRawModel row, int index)
        {
            _MousePressVodItem = null;
            row.UpdateBackground(index);
        }

        

        /// <summary>
        /// Colour priority is pressed, then hovered, then selected; the selected colour shows only
        /// while this list holds focus.
        /// </summary>
        public Color GetColorForItemModel(VodFilmsCollectionItemModel item)
        {
            if (_MousePressVodItem == item._VodNode)
                return MyColors.PressedColor;

            if (_MouseOverVodItem == item._VodNode)
                return MyColors.MouseOverColor;
            if (_SelectedVodItem == item._VodNode && (_Model.OwnerAppWindow as AppWindowForms).FocusManager.CurrentFocusRO==this)
                return MyColors.FocusedColor;
            return MyColors.NearTransparentIfNeed;
        }

        public void DetectImage(string fname)
        {
           
        }

        /// <summary>
        /// A long press selects the film and its row directly, without repainting the cells, and
        /// then notifies the owner.
        /// </summary>
        public void OnItemLongPress(VodFilmsCollectionItemModel item)
        {
            int index = _VodItems.IndexOf(item._VodNode);
            if (index >= 0)
            {
                _SelectedVodItem = item._VodNode;
                SelectedItem = _ItemsModels[index / _ColumnCount];
                _Model._Owner.IVodFilmsCollectionViewOwner_OnLockPress(item._VodNode);
            }
        }
        public virtual void OnClick(VodFilmsCollectionItemModel item)
        {
            int index = _VodItems.IndexOf(item._VodNode);
            if (index >= 0)
            {
                // bRep tells the owner whether the clicked film was already selected before this
                // click.
                bool bRep = _SelectedVodItem == item._VodNode;
                SelectItemByIndex(index, false);
                _Model._Owner.IVodFilmsCollectionViewOwner_OnClick(item._VodNode, bRep);
            }
        }
        #endregion

        #region VodCollectionModelView implementation

        public void IVodCollectionModelView_BeforeDestroy()
        {
            ClearModelItems();
        }

        public void IVodCollectionModelView_AfterInitPanel()
        {
            // Applies the "ListViewForVOD" style from application resources to the native list,
            // then requests focus.
            var uiControl = (Platform.GetRenderer(this).GetNativeElement() as System.Windows.Controls.ListView);
            if (uiControl != null)
            {
                uiControl.Style = (System.Windows.Style)System.Windows.Application.Current.Resources["ListViewForVOD"];
            }

            (_Model.OwnerAppWindow as AppWindowForms).FocusManager.DoAsyncRequestFocus(this);
        }

        public void IVodCollectionModelView_BeforeRequest(bool beforeNewChannels)
        {
            // Before a request for new content, the list drops into the empty placeholder state.
            if (beforeNewChannels)
            {
                ClearModelItems();
                SetVodsItems(true, new List<VodNode>(), 0);                
            }
        }

        public void IVodCollectionModelView_ApplyList(bool isFirst,List<VodNode>list,int selectedIndex)
        {
            SetVodsItems(isFirst,list,selectedIndex);
        }

        public int IVodCollectionModelView_GetCount()
        {
            return _VodItems.Count;
        }



        public void IVodCollectionModelView_SetFocusItem(int index)
        {
            if (index >= 0 && index < _VodItems.Count)
                SelectItemByIndex(index, true);
        }

        public VodNode IVodCollectionModelView_GetItem(int index)
        {
            if (index < 0 || index >= _VodItems.Count)
                return null;
            return _VodItems[index];
        }
        /// <summary>
        /// Returns -1 when nothing is selected.
        /// </summary>
        public int IVodCollectionModelView_GetFocusIndex()
        {
            lock (_csVodItems)
            {
                return _SelectedVodItem == null ? -1 : _VodItems.IndexOf(_SelectedVodItem);
            }
        }

        public void IVodCollectionModelView_RequestFucus()
        {
            FocusManagerForms.DoRequestFocus(_Model.OwnerAppWindow, this);
        }

        #endregion

        #region IMyFocusable
        public bool IMyFocusable_IsFocusable()
        {
            return true;
        }

        public void IMyFocusable_OnFocus(bool hasFocus)
        {
            // Repaints the selected cell; GetColorForItemModel checks the current focus, so the
            // focused colour appears or disappears with focus.
            lock (_csVodItems)
            {
                int index = _VodItems.IndexOf(_SelectedVodItem);
                if (index >= 0)
                {
                    int modelIndex = index / _ColumnCount;
                    _ItemsModels[modelIndex].UpdateBackground(index%_ColumnCount);
                }
            }
        }
        public UICRect IMyFocusable_GetCurrentFocusRectOrBounds()
        {
            return UICRect.Zero;
        }

        public MyViews.Helpers.FormsMyControlHelper IMyFocusable_Get()
        {
            return null;
        }
        /// <summary>
        /// A page key moves five rows.
        /// </summary>
        int PageSteps()
        {
            return 5;
        }
        public bool IMyFocusable_OnMyKeyCode(UICKeyEventArgs args)
        {
            // The first key with no selection selects the first film; with no rows the key is left
            // unhandled.
            if (SelectedItem==null)
            {
                if (_ItemsModels.Count > 0)
                {
                    SelectedItem = _ItemsModels[0];
                    _SelectedVodItem = _VodItems[0];
                }
                else
                    return false;
            }

            int curIndex = _VodItems.IndexOf(_SelectedVodItem);
            int newIndex = curIndex;
            switch (args.UpdatedKey)
            {
                // Enter opens the selected film on key-down with bRep true; the key-up is consumed
                // too.
                case MyKeycode.Enter:
                if (args.bIsDown)

                {
                    _Model._Owner.IVodFilmsCollectionViewOwner_OnClick(_SelectedVodItem, true);
                    UiSounds.PlayClick();
                }
                    return true;
                case MyKeycode.DpadLeft:
                    if (args.bIsDown)
                    {
                    // Moves left within the row; from column 0 with cyclic moving it wraps to the
                    // row's last column, capped at the last film. Example: 4 columns, index 8, 10
                    // films: (2+1)*4-1 = 11, capped to 9.
                    if (curIndex % _ColumnCount > 0)
                            newIndex= curIndex-1;
                        else if (_ColumnCount>1 && Options.bCyclicMoving)
                        {
                            newIndex = (curIndex / _ColumnCount + 1) * _ColumnCount - 1;
                            newIndex = Math.Min(_VodItems.Count-1, newIndex);
                        }
                    if (newIndex != curIndex)
                        {
                        SelectItemByIndex(newIndex,false);
                            UiSounds.PlayLeft();
                        }
                        else
                            UiSounds.ImpossibleMove();
                    }
                    return true;
                case MyKeycode.DpadRight:
                    if (args.bIsDown)
                    {
                    // Moves right within the row, capped at the last film; from the last column
                    // with cyclic moving it wraps to the row start. Example: 10 films, 4 columns,
                    // index 9: min(9, 10) = 9 is unchanged, so ImpossibleMove plays.
                    if (curIndex % _ColumnCount + 1 < _ColumnCount)
                            newIndex= Math.Min(_VodItems.Count-1, curIndex + 1);
                        else if (_ColumnCount > 1 && Options.bCyclicMoving)
                        {
                            newIndex = (curIndex / _ColumnCount) * _ColumnCount ;
                        }
                    if (newIndex != curIndex)
                        {
                        SelectItemByIndex(newIndex,false);
                            UiSounds.PlayRight();
                        }
                        else
                            UiSounds.ImpossibleMove();
                    }
                    return true;
                case MyKeycode.DpadUp:
                case MyKeycode.PageUp:
                    if (args.bIsDown)
                    {
                    int steps = args.UpdatedKey == MyKeycode.DpadUp ? 1 : PageSteps();

                    // Whole rows are subtracted, then added back one row at a time until the index
                    // is non-negative, so the column stays the same. Example: 4 columns, index 6,
                    // PageUp: 6-20 = -14, then -10, -6, -2, 2.
                    newIndex = curIndex - steps * _ColumnCount;
                    while (newIndex<0)
                    {
                        newIndex += _ColumnCount;
                    }
                    // An unchanged index means the top row; focus then goes to the back button if
                    // there is one.
                    if (newIndex != curIndex)

                        {
                        SelectItemByIndex(newIndex, true);
                            UiSounds.PlayUp();
                        }
                        else if (_Model.OwnerAppWindow.BackButton != null)
                            _Model.OwnerAppWindow.BackButton.FocusToBackButton();
                        else
                            UiSounds.ImpossibleMove();
                    }
                    return true;
                case MyKeycode.DpadDown:
                case MyKeycode.PageDown:
                    if (args.bIsDown)
                    {
                    var steps = args.UpdatedKey == MyKeycode.DpadDown ? 1 : PageSteps();
                    // Whole rows are added, then stepped back until the index fits the list.
                    // Example: 10 films, 4 columns, index 7, Down: 11 is past 9, so it falls back
                    // to 7 and nothing moves.
                    newIndex = curIndex + steps * _ColumnCount;
                    while (newIndex> _VodItems.Count-1)
                    {
                        newIndex -= _ColumnCount;
                    }

                    if (newIndex != curIndex)
                        {
                        SelectItemByIndex(newIndex,true);
                            UiSounds.PlayDown();
                        }
                        else if (Options.bCyclicMoving && _Model.OwnerAppWindow.BackButton != null)
                            _Model.OwnerAppWindow.BackButton.FocusToBackButton();
                        else
                            UiSounds.ImpossibleMove();
                    }
                    return true;
            }

            // Keys not listed are left for other handlers.
            return false;
        }
        #endregion IMyFocusable

        #region IVodContextMenuOwner implementation
        public VodNode IVodContextMenuOwner_GetCurrentItem()
        {
            return null;
        }
        #endregion




    }
    #endregion

}
