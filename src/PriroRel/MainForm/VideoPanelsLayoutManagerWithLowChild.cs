/*
 * Lays out video panels in a single-cell grid under the left-menu/OSD layer: the main panel is the
 * grid's child 0 and PiP panels are placed by their margins. The constructor adds the grid
 * spanning every root row, then adds the left-menu/OSD layout at its own column. SetupVideoPanel
 * registers views in _VideoPanels and, in grid mode, maps them to their playback API in
 * _ViewToApi; FindPipGraph uses that map to hit-test touches and context-menu requests. When
 * _AdditionVideoLayout is set, panels go there instead and index handling is skipped. The
 * ITvPosition methods move the main view into an external grid and later put it back at index 0.
 */
using System.Collections.Generic;
using BaseEngine;
using Xamarin.Forms;
using CPC.Customization;
using CPC.Engines;
using CPC.Engines.Settings;
using CPC.Helpers;
using CPC.Loc;
using static CPC.PlatformDepended;
using PriroRel.Code;
using UIC.AppWindows;
using UIC.MenuModels;
using UIC.MenuModels.PopupContextMenus;
using UIC.MultiChannel;
using static UIC.PlatformDepended.API;
using PriroRel.MyViews;
using PriroRel.UIElements;
using JalneRia;
using UIC;
using IPlaybackPanelBase = UIC.MultiChannel.ProgTVMultiChannelManager.IPlaybackPanelBase;


namespace PriroRel.MainForm
{
    class VideoPanelsLayoutManagerWithLowChild : VideoPanelsLayoutManagerBase
    {
        /// <summary>
        /// One star row and one star column make every child share the same cell, so panels overlap
        /// and differ only by margins and z-order.
        /// </summary>
        Grid VideoPanelsParent = new DefaultFrameworkGrid("VideoPanelsParent");
        private readonly LeftMenuAndOsdLayoutManager _LeftMenuAndOsdLayoutManager;
        Dictionary<View, IPlaybackPanelBase> _ViewToApi = new Dictionary<View, IPlaybackPanelBase>();
        private View _LastTVView = null;

        /// <summary>
        /// Returns the first registered panel, or the grid itself when none is registered.
        /// </summary>
        internal override View ViewVideoPanelForWindowDeltaSize()
        {
            if (_VideoPanels.Count == 0)
            {
                return VideoPanelsParent;
            }

            return _VideoPanels[0];
        }

        public VideoPanelsLayoutManagerWithLowChild(PanelsLayoutManagerForms pl) : base(pl.OwnerAppWindow)
        {
            _OsdParentPanel = pl._OsdParentPanel.Root2;
            _LeftMenuAndOsdLayoutManager = pl._LeftMenuAndOsdLayoutManager;

            VideoPanelsParent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            VideoPanelsParent.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            

            FrameworkConverter.GridAdd(pl.RootLayout, VideoPanelsParent, 0, 0);
            if (pl.RootLayout.RowDefinitions.Count > 1)
            {
                // Spanning all root rows lets the video area cover the full height regardless of
                // the root's row layout.
                Grid.SetRowSpan(VideoPanelsParent, pl.RootLayout.RowDefinitions.Count);
            }

            FrameworkConverter.GridAdd(pl.RootLayout, _LeftMenuAndOsdLayoutManager.LeftMenuAndOsdLayout, 0, pl.RootLayoutLeftMenuAndOsdIndex);
            

        }

        public override void SetVideoPanelIndex(View v, int index, IPlaybackPanelBase vw, bool isCreate)
        {
            if (_AdditionVideoLayout != null) return;

            // The child position above 1 is reduced by one; it is used only for the comparison
            // below and is then overwritten by the margin-based calculation.
            int currIndex = VideoPanelsParent.Children.IndexOf(v);
            if (currIndex > 1)
            {
                currIndex--;
            }

            if (index != currIndex)
            {
                // When a panel becomes main, GridLowerChild is called on the left-menu/OSD layout
                // first and on the panel last.
                if (index == 0)
                {
                    FrameworkConverter.GridLowerChild(VideoPanelsParent, _LeftMenuAndOsdLayoutManager.LeftMenuAndOsdLayout);
                    FrameworkConverter.GridLowerChild(VideoPanelsParent, v);
                }
            }
            // The current slot is inferred from margins: a zero top margin means main (slot 0),
            // otherwise the slot is derived from the bottom margin. For example, with screen
            // height 1000, PIP_BottomPadding 0.05, PIP_Scale 0.2 and PIP_Spacing 10, yOfFirst is
            // 50 and windowHeight is 200. A bottom margin of 260 gives (260-50+1)/210 ≈ 1.005, so
            // the slot is 2. The +1 keeps exact boundaries from flooring one slot too low.
            if (v.Margin.Top == 0)
                currIndex = 0;
            else
            {
                double yOfFirst = PIP_BottomPadding * OwnerAppWindow.DisplayState.ScreenHeightDip;
                double windowHeight = OwnerAppWindow.DisplayState.ScreenHeightDip * PIP_Scale;
                double marginBotttom = v.Margin.Bottom;
                double currYOffset = (marginBotttom - yOfFirst + 1) / (windowHeight + PIP_Spacing);
                currIndex = (int)(currYOffset) + 1;
            }
            // A panel already in the requested slot is left alone, except on creation, when its
            // state and padding are always initialized.
            if (currIndex == index && !isCreate) return;

            // The playback panel is told whether it is now the main (non-PiP) panel.
            vw.UpdatePipstate(index == 0);

            if (index == 0)
            {
                v.InputTransparent = false;

                if (VideoPanelsParent == null)
                {
                    v.BackgroundColor = _MainVideoPanelColor;
                }
            }
            else
            {
                v.InputTransparent = false;

                if (VideoPanelsParent == null)
                {
                    v.BackgroundColor = MyColors.Transparent;
                }
            }
            UpdateVideoPanelPadding(v, index);
        }
        
        /// <summary>
        /// Padding index is the child's position in the grid; children not registered as video
        /// panels are skipped but still count toward positions.
        /// </summary>
        public override void UpdatePaddingForAllVideoPanels()
        {
            var parent = VideoPanelsParent;
            for (int i = 0; i < parent.Children.Count; i++)
            {
                var v = parent.Children[i];
                if (_VideoPanels.IndexOf(v)>=0)
                    UpdateVideoPanelPadding(v, i);
            }
        }


        /// <summary>
        /// Main panel means grid child 0, but only while at least one video panel is registered.
        /// </summary>
        public override View GetMainVideoPanel()
        {
            if (_VideoPanels.Count > 0)
            {
                var parent = VideoPanelsParent;
                if (parent != null)
                {
                    return parent.Children[0];
                }
            }
            
            return null;
        }

        public override void RemoveVideoPanel(View v)
        {
            _VideoPanels.Remove(v);
            try
            {
                // Removing a view from the API map is done whether or not it was mapped; the try
                // block swallows any exception from the removal.
                _ViewToApi.Remove(v);
            }
            catch { }
            
            if (_AdditionVideoLayout != null)
            {
                _AdditionVideoLayout.Children.Remove(v);
            }
            else
            {
                VideoPanelsParent.Children.Remove(v);
            }
        }

        /// <summary>
        /// Panels placed in _AdditionVideoLayout return before being added to _ViewToApi, so touch
        /// and context-menu hit testing never finds them. Grid panels are added at cell (0,0),
        /// positioned with isCreate true, and then mapped.
        /// </summary>
        public override void SetupVideoPanel(View v, int index, IPlaybackPanelBase vw)
        {
            v.HorizontalOptions = LayoutOptions.FillAndExpand;
            v.VerticalOptions = LayoutOptions.FillAndExpand;

            _VideoPanels.Add(v);

            if (_AdditionVideoLayout != null)
            {
                v.VerticalOptions = LayoutOptions.FillAndExpand;
                v.HorizontalOptions = LayoutOptions.FillAndExpand;
                
                _AdditionVideoLayout.Children.Add(v);
                return;
            }

            FrameworkConverter.GridAdd(VideoPanelsParent, v, 0, 0);
            SetVideoPanelIndex(v, index, vw, true);
            _ViewToApi[v] = vw;
        }

        /// <summary>
        /// The color is stored for later use and applied to the grid background.
        /// </summary>
        public override void SetMainVideoPanelColor(Xamarin.Forms.Color c)
        {
            _MainVideoPanelColor = c;
            var grid = VideoPanelsParent;
            if (grid != null)
            {
                grid.BackgroundColor = c;
            }
            else
            {
                View fv = GetMainVideoPanel();
                if (fv != null)
                    fv.BackgroundColor = c;
            }
        }

        /// <summary>
        /// Skips the panel whose graph is the current one and returns the first other panel, in
        /// dictionary enumeration order, whose bounds contain the point. Invalid is returned when
        /// there is no current graph or no hit.
        /// </summary>
        BaseEngine.GraphID FindPipGraph(double x, double y, out View panel)
        {
            panel = null;

            BaseEngine.Graph g = CPC.Engines.Main.GetCurrentGraph();

            BaseEngine.GraphID mainID;
            if (g != null)
            {
                mainID = g.ID;
                foreach (var kv in _ViewToApi)
                {
                    var gidPip = kv.Value.GetGraphID();
                    if (gidPip.CompareTo(mainID) == 0)
                        continue;

                    if (kv.Key.Bounds.Contains(x, y))
                    {
                        panel = kv.Key;
                        gidPip = kv.Value.GetGraphID();
                        return gidPip;
                    }
                }
            }

            return BaseEngine.GraphID.Invalid();
        }

        public bool TryTouchToPip(double x, double y)
        {
            // On the iOS platform this always returns false; otherwise a touch on a PiP panel
            // selects that panel's graph.
            if (CPC.Customization.GlobalCPC.CpcPlatform == CpcPlatform.Major_iOS_Platform)
                return false;
            
            View panel;
            BaseEngine.GraphID gid = FindPipGraph(x, y, out panel);
            if (gid.IsInvalid) return false;

            CPC.Engines.Main.GetGraph(gid).Select();

            return true;
        }

        public bool TryOpenContextMenu(double x, double y)
        {
            View panel;
            BaseEngine.GraphID gid = FindPipGraph(x, y, out panel);

            // A hit on a PiP opens the PiP menu for that graph; otherwise the main menu opens for
            // the current graph. The menu is anchored to grid child 0, or to the grid when it is
            // empty, and the call always reports handled.
            bool isPip = !gid.IsInvalid;
            var owner = _LeftMenuAndOsdLayoutManager.OwnerAppWindow;
            var menuGraphID = gid.IsInvalid ? BaseEngine.GraphID.Current() : gid;
            UicMenuItemList m = isPip ? 
                ProgDvbVideoContextMenu.CreatePip(owner, menuGraphID) :
                ProgDvbVideoContextMenu.CreateMain(owner, menuGraphID);
            Menus.ShowContextMenu(m, owner, menuGraphID, VideoPanelsParent.Children.Count>0 ? VideoPanelsParent.Children[0] : VideoPanelsParent, x, y);
            return true;
        }
        
        #region ITvPosition

        /// <summary>
        /// When a view was already moved out, it is only re-parented into the new grid, and the OSD
        /// visibility is left as it is. Otherwise the main panel leaves the video grid, is sized to
        /// the target's requested size and added to it, and the OSD is hidden.
        /// </summary>
        public override void ITvPosition_Set(Xamarin.Forms.Grid vg)
        {
            if (_LastTVView != null)
            {
                ((Grid)_LastTVView.Parent).Children.Remove(_LastTVView);
                vg.Children.Add(_LastTVView);
                return;
            }
            else
            {
                View main = GetMainVideoPanel();
                if (main != null)
                {
                    OwnerAppWindow.PlatformDependedWindowApi.IAppMainWindow_TvParentXamarinFormsView(vg);
                    VideoPanelsParent.Children.Remove(main);
                    _LastTVView = main;

                    _LastTVView.VerticalOptions = LayoutOptions.FillAndExpand;
                    _LastTVView.HorizontalOptions = LayoutOptions.FillAndExpand;
                    ForceLastTVViewSetSize(vg.WidthRequest, vg.HeightRequest);
                    FrameworkConverter.GridAdd(vg, _LastTVView, 0, 0);
                }
            }

            _OsdParentPanel.IsVisible = false;
        }

        /// <summary>
        /// Not applied for the VLC engine. The margin goes to the moved view, or to the main panel
        /// if it is a Grid. That panel is then remembered as _LastTVView even though it stays in
        /// the video grid, so a later Reset removes it from the grid and re-inserts it at index 0.
        /// </summary>
        public override void ITvPosition_SetMargin(Thickness m)
        {
            if (EnginesSettings.UsedEngine != EnginesSettings.EEngine.VlcEngine)
            {
                Grid gv = (_LastTVView ?? GetMainVideoPanel()) as Grid;
                if (gv != null)
                {
                    _LastTVView = gv;
                    gv.Margin = m;

                    this.ForceLastTVViewSetSize(-1,-1);
                }
            }
        }

        /// <summary>
        /// Sizes are pushed to the view and, for a Layout, to each direct child. -1 clears an
        /// explicit size request, which Set and Reset use to return to automatic sizing.
        /// </summary>
        private void ForceLastTVViewSetSize(double w, double h)
        {
            _LastTVView.WidthRequest = w;
            _LastTVView.HeightRequest = h;

            Layout l = _LastTVView as Layout;
            if (l != null)
            {
                foreach (var vw in l.Children)
                {
                    VisualElement e = (VisualElement)vw;
                    e.WidthRequest = w;
                    e.HeightRequest = h;
                }
            }
            else
            {
                ContentView cv = _LastTVView as ContentView;
                if (cv!=null)
                {
                    cv.WidthRequest = w;
                    cv.HeightRequest = h;
                }
            }
        }

        /// <summary>
        /// Shows the OSD again and returns the moved view to index 0 of the video grid with
        /// automatic size, making it the main panel again.
        /// </summary>
        public override void ITvPosition_Reset()
        {
            if (_OsdParentPanel != null)
            {
                _OsdParentPanel.IsVisible = true;
            }
            
            if (_LastTVView != null)
            {
                ((Grid)_LastTVView.Parent).Children.Remove(_LastTVView);
                ForceLastTVViewSetSize(-1, -1);
                VideoPanelsParent.Children.Insert(0, _LastTVView);
            }
            _LastTVView = null;

        }
        #endregion ITvPosition
    }
}
