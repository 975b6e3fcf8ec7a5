/*
 * Builds one grid that holds a gradient background, the OSD panel, the divider and the menu panel,
 * all taken from the owning PanelsLayoutManagerForms, and rearranges them for each layout mode.
 * UpdatePanelSizes calls UpdateLayout first. UpdateLayout rebuilds rows or columns only when the
 * mode or the right-menu option has changed. UpdatePanelSizes then sizes the menu from the stored
 * menu fraction and sets the safe-area paddings for the OSD and the menu, before asking both to
 * apply them. The cached mode, side and width let repeated calls skip work. The divider state is
 * refreshed after sizing, on OSD panel size changes and on OSD mode changes.
 */
using CPC;
using CPC.Customization;
using static FrameworkConverter;
using PriroRel.Code;
using PriroRel.FtvAppWindows;
using PriroRel.MyViews;
using JalneRia;
using System;
using System.Collections.Generic;
using SysCt = System.Collections.Generic;
using UIC;
using UIC.Actions;
using UIC.AppWindows;
using UIC.PlatformDepended;
using static UIC.PlatformDepended.API;
using UIC.UIElementModels;
using Xamarin.Forms;


namespace PriroRel.MainForm
{
  class LeftMenuAndOsdLayoutManager
  {
    /// <summary>
    /// Optional extra view, null when none is attached. It stays a child of _Grid until
    /// RemoveRightChListDescriptionFrame takes it out.
    /// </summary>
    private View _RightChListDescriptionFrame;

    private Grid _Grid = new DefaultFrameworkGrid("LeftMenuAndOsdLayoutManager.Grid");
    private NativeGradientBackground _Background = new NativeGradientBackground();
    /// <summary>
    /// Source of every panel view below, so it must be assigned before any of those properties are
    /// read; the constructor sets it first.
    /// </summary>
    private PanelsLayoutManagerForms PanelsLayout;

    public Layout LeftMenuAndOsdLayout
    {
      get
      {
        return _Grid;
      }
    }

    private View MenuPanel
    {
      get
      {
        return PanelsLayout._LeftPanel.Root2;
      }
    }

    private View OsdPanel
    {
      get
      {
        return PanelsLayout._OsdParentPanel.Root2;
      }
    }

    private View DivPanel
    {
      get
      {
        return PanelsLayout._ResizeDivFrame;
      }
    }

    /// <summary>
    /// Cached state of the last applied layout. _LastWidthF at -1 means no width has been applied
    /// yet, which makes the next UpdatePanelSizes call resize.
    /// </summary>
    PanelsLayoutManager.EPLMMode _LastMode;
    bool _bLastRightMenuMode = false;
    float _LastWidthF = -1;
    bool _LastResizeMode = false;


    private ButtonsPanelForRadio _ButtonsPanelForRadio
    {
      get
      {
        return PanelsLayout._ButtonsPanelForRadio;
      }
      set
      {
        PanelsLayout._ButtonsPanelForRadio = value;
      }
    }
    public UIC.AppWindows.AppWindow OwnerAppWindow
    {
      get
      {
        if (PanelsLayout == null)
          return null;

        return PanelsLayout.OwnerAppWindow;
      }
    }
    /// <summary>
    /// Children are added in this order, so the background is drawn behind everything and the menu
    /// on top while all four share cell 0,0 before a mode is applied. OwnerAppWindow is read here,
    /// so the owner must already have its window.
    /// </summary>
    public LeftMenuAndOsdLayoutManager(PanelsLayoutManagerForms p)
    {
      PanelsLayout = p;

      _Background.VerticalOptions = LayoutOptions.FillAndExpand;

      GridAdd(_Grid, _Background, 0, 0);
      GridAdd(_Grid, OsdPanel, 0, 0);
      GridAdd(_Grid, DivPanel, 0, 0);
      GridAdd(_Grid, MenuPanel, 0, 0);

      if (OwnerAppWindow.OSD != null)
      {
        OwnerAppWindow.OSD.OnChangeMode += OSD_OnChangeMode;
      }
    }

    public void AddRightChListDescriptionFrame(View v)
    {

      _RightChListDescriptionFrame = v;


      // In OSD_List the frame is only remembered and not added to the grid. Otherwise it goes to
      // column 0 when the menu is on the right and to column 2 when it is on the left, in row 0.
      if (_LastMode != PanelsLayoutManager.EPLMMode.OSD_List)
      {
        GridAdd(_Grid, v, _bLastRightMenuMode ? 0 : 2, 0);
      }
    }


    public void RemoveRightChListDescriptionFrame(View v)
    {
      _RightChListDescriptionFrame = null;
      _Grid.Children.Remove(v);
    }

    internal void _OsdParentPanel_SizeChanged(object sender, EventArgs e)
    {
      // The video context menu is attached to the OSD panel on the first size change only. Later
      // calls just refresh the divider.
      if (_bInited == false)
      {

        _bInited = true;

        FtvPopupMenus.SetVideoContextMenu(OsdPanel, BaseEngine.GraphID.Current(), OwnerAppWindow);
      }

      PanelsLayout.UpdateDivState2(PanelsLayout._OsdParentPanel.Root2);
    }

    public void SetBackgroundType(NativeGradientBackground.EBackgroundType type, bool force)
    {
      _Background.SetBackgroundType(type, force);
    }

    public void UpdateLayout(PanelsLayoutManager.EPLMMode mode)
    {
      // Nothing is rebuilt unless the mode or Options.RightMenuMode differs from the cached
      // values.
      if (_LastMode == mode && _bLastRightMenuMode == Options.RightMenuMode)
      {
        return;
      }
      _bLastRightMenuMode = Options.RightMenuMode;

      _LastMode = mode;
      // Resetting the cached width makes the width comparison in UpdatePanelSizes fail, so panel
      // sizes are reapplied after every rebuild.
      _LastWidthF = -1;

      _Grid.ColumnDefinitions.Clear();
      _Grid.RowDefinitions.Clear();

      // A value of -1 clears the size requests left by the previous mode, so the new row and
      // column lengths decide the sizes.
      MenuPanel.HeightRequest = -1;
      MenuPanel.WidthRequest = -1;

      OsdPanel.HeightRequest = -1;
      OsdPanel.WidthRequest = -1;

      // The radio buttons panel is removed on every rebuild and is created again below only when
      // it is still needed.
      if (_ButtonsPanelForRadio != null)
      {
        _Grid.Children.Remove(_ButtonsPanelForRadio.RootLayout);
        _ButtonsPanelForRadio = null;
      }

      switch (mode)
      {
        case PanelsLayoutManager.EPLMMode.VStack:
        case PanelsLayoutManager.EPLMMode.OSD_List:
        case PanelsLayoutManager.EPLMMode.List_OSD:
          // In VStack the OSD row is Auto and the menu row is Star, so the menu takes the
          // remaining height. In OSD_List and List_OSD the OSD row is Star and the menu row is
          // Auto, and UpdatePanelSizes sizes the menu by HeightRequest. Both list modes place the
          // OSD in row 0.
          _Grid.RowDefinitions.Add(new RowDefinition { Height = mode == PanelsLayoutManager.EPLMMode.VStack ? GridLength.Auto : GridLength.Star });
          _Grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
          _Grid.RowDefinitions.Add(new RowDefinition { Height = mode == PanelsLayoutManager.EPLMMode.VStack ? GridLength.Star : GridLength.Auto });

          Grid.SetColumn(OsdPanel, 0);
          Grid.SetRow(OsdPanel, 0);

          Grid.SetColumn(DivPanel, 0);
          Grid.SetRow(DivPanel, 1);

          Grid.SetColumn(MenuPanel, 0);
          Grid.SetRow(MenuPanel, 2);

          if (_RightChListDescriptionFrame != null)
          {
            Grid.SetColumn(_RightChListDescriptionFrame, 1);
            Grid.SetRow(_RightChListDescriptionFrame, 3);
          }

          Grid.SetColumnSpan(_Background, 1);
          Grid.SetRowSpan(_Background, 3);


          // Only VStack with bottom buttons gets a fourth row of fixed height, which holds a new
          // radio buttons panel at column 0, row 3.
          if (GlobalUI.bOsdButtonsInBottom && mode == PanelsLayoutManager.EPLMMode.VStack)
          {
            _Grid.RowDefinitions.Add(new RowDefinition { Height = ButtonsPanelForRadio.PANEL_HEIGHT });
            _ButtonsPanelForRadio = new ButtonsPanelForRadio(OwnerAppWindow, false);

            GridAdd(_Grid, _ButtonsPanelForRadio.RootLayout, 0, 3);
          }


          break;
        case PanelsLayoutManager.EPLMMode.HStack:

          // With the menu on the right the columns are OSD (Star), divider, menu (Auto). Otherwise
          // they are menu (Auto), divider, OSD (Star). The Auto menu column takes its width from
          // the WidthRequest set in UpdatePanelSizes.
          _Grid.ColumnDefinitions.Add(new ColumnDefinition { Width = _bLastRightMenuMode ? GridLength.Star : GridLength.Auto });
          _Grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
          _Grid.ColumnDefinitions.Add(new ColumnDefinition { Width = _bLastRightMenuMode ? GridLength.Auto : GridLength.Star });

          Grid.SetColumn(OsdPanel, _bLastRightMenuMode ? 0 : 2);
          Grid.SetRow(OsdPanel, 0);

          Grid.SetColumn(DivPanel, 1);
          Grid.SetRow(DivPanel, 0);

          Grid.SetColumn(MenuPanel, _bLastRightMenuMode ? 2 : 0);
          Grid.SetRow(MenuPanel, 0);

          if (_RightChListDescriptionFrame != null)
          {
            Grid.SetColumn(_RightChListDescriptionFrame, 3);
            Grid.SetRow(_RightChListDescriptionFrame, 1);
          }

          Grid.SetColumnSpan(_Background, 3);
          Grid.SetRowSpan(_Background, 1);


          break;


        // A single cell is used, so the menu, divider and OSD overlap, with the background
        // spanning that one cell.
        case PanelsLayoutManager.EPLMMode.OSD:
          _Grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });


          _Grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

          Grid.SetColumn(MenuPanel, 0);
          Grid.SetRow(MenuPanel, 0);

          Grid.SetColumn(DivPanel, 0);
          Grid.SetRow(DivPanel, 0);

          Grid.SetColumn(OsdPanel, 0);
          Grid.SetRow(OsdPanel, 0);

          Grid.SetColumnSpan(_Background, 1);
          Grid.SetRowSpan(_Background, 1);
          break;
        // Any other mode leaves the grid without row or column definitions and keeps the
        // children's previous positions.
        default:
          break;
      }
    }


    public void UpdatePanelSizes(PanelsLayoutManager.EPLMMode mode, bool force, bool inResizeTime)
    {
      // Hide returns before any layout or cached state changes.
      if (mode == PanelsLayoutManager.EPLMMode.Hide)
      {
        return;
      }

      UpdateLayout(mode);

      _LastResizeMode = inResizeTime;

      // The menu size is a fraction, multiplied below by the window height (list modes) or by the
      // root width (HStack).
      float newWidth = DisplayState.GetMenuWidth(OwnerAppWindow, PanelsLayout._MenuWithMode);

      // Sizing runs only when forced or when the fraction has moved by more than a tiny tolerance
      // since the last cached value.
      if (force || Math.Abs(_LastWidthF - newWidth) > 0.0001f)
      {
        // While the user is dragging, the menu request shrinks by 2 and the HStack divider is 4
        // wide. Example: height 800, fraction 0.3, resizing gives a menu HeightRequest of 240 - 2
        // = 238.
        double divWidth = inResizeTime ? 2 : 0;
        double h = OwnerAppWindow.DisplayState.ScreenHeightDip;
        var safeArea = FTVDisplayState.SafeAreaPadding;

        bool bRequestSafeAreaPadding = MobileFullscreenMode.IsRequestSafeAreaPadding();

        // When safe-area padding is not requested both paddings are zeroed here, because the
        // branches below set them only when it is requested.
        if (!bRequestSafeAreaPadding)
        {
          FTVDisplayState.OsdSafeAreaPadding = new Thickness(0);
          FTVDisplayState.MenuSafeAreaPadding = new Thickness(0);
        }

        switch (mode)
        {
          case PanelsLayoutManager.EPLMMode.VStack:


            // The OSD on top takes the top and side insets and the menu below takes the bottom and
            // side insets. The menu height is not set because its row is Star.
            if (bRequestSafeAreaPadding)
            {
              FTVDisplayState.OsdSafeAreaPadding = new Thickness(safeArea.Left, safeArea.Top, safeArea.Right, 0);
              FTVDisplayState.MenuSafeAreaPadding = new Thickness(safeArea.Left, 0, safeArea.Right, safeArea.Bottom);
            }

            PanelsLayout._OsdParentPanel.IsVisible = true;
            // Calling the size handler directly runs the one-time init and refreshes the divider.
            _OsdParentPanel_SizeChanged(null, null);
            break;

          case PanelsLayoutManager.EPLMMode.OSD_List:
          case PanelsLayoutManager.EPLMMode.List_OSD:
            PanelsLayout._OsdParentPanel.IsVisible = true;
            // If the menu place has no children the height is 0, so the request becomes -divWidth.
            var menuHeight = PanelsLayout._LeftPanelMenuPlace.Children.Count == 0 ? 0 : h * newWidth;
            MenuPanel.HeightRequest = menuHeight - divWidth;
            MenuPanel.WidthRequest = -1;

            if (bRequestSafeAreaPadding)
            {
              FTVDisplayState.OsdSafeAreaPadding = new Thickness(safeArea.Left, safeArea.Top, safeArea.Right, safeArea.Bottom);
              FTVDisplayState.MenuSafeAreaPadding = new Thickness(safeArea.Left, 0, safeArea.Right, safeArea.Bottom);
            }
            break;

          case PanelsLayoutManager.EPLMMode.OSD:
            if (bRequestSafeAreaPadding)
            {
              FTVDisplayState.OsdSafeAreaPadding = safeArea;
              FTVDisplayState.MenuSafeAreaPadding = safeArea;
            }

            // The OSD panel is visible only when its parent panel has content.
            OsdPanel.IsVisible = PanelsLayout._OsdParentPanel.Content != null;
            break;

          case PanelsLayoutManager.EPLMMode.HStack:
            DivPanel.WidthRequest = divWidth * 2;
            PanelsLayout._OsdParentPanel.IsVisible = true;
            var empty = PanelsLayout._LeftPanelMenuPlace.Children.Count == 0;
            // The root width is used, falling back to the screen width while the layout has no
            // width yet (<= 0). Example: width 1000, fraction 0.25, not resizing gives 250.
            double width = empty ? 0 :
                (PanelsLayout.MainRootLayout.Width <= 0
                ? OwnerAppWindow.DisplayState.ScreenWidthDip
                : PanelsLayout.MainRootLayout.Width) * newWidth;

            MenuPanel.WidthRequest = width - divWidth;

            // With no menu content the OSD gets the full safe area.
            if (empty)
            {
              if (bRequestSafeAreaPadding)
              {
                FTVDisplayState.MenuSafeAreaPadding = safeArea;
                FTVDisplayState.OsdSafeAreaPadding = new Thickness(safeArea.Left, safeArea.Top, safeArea.Right, safeArea.Bottom);
              }
            }
            else
            {
              // Each panel is padded on its screen-edge side and left unpadded on the inner edge
              // next to the divider.
              if (Options.RightMenuMode)
              {
                if (bRequestSafeAreaPadding)
                {
                  FTVDisplayState.OsdSafeAreaPadding = new Thickness(safeArea.Left, safeArea.Top, 0, safeArea.Bottom);
                  FTVDisplayState.MenuSafeAreaPadding = new Thickness(0, safeArea.Top, safeArea.Right, safeArea.Bottom);
                }

              }
              else
              {
                if (bRequestSafeAreaPadding)
                {
                  FTVDisplayState.OsdSafeAreaPadding = new Thickness(0, safeArea.Top, safeArea.Right, safeArea.Bottom);
                  FTVDisplayState.MenuSafeAreaPadding = new Thickness(safeArea.Left, safeArea.Top, 0, safeArea.Bottom);
                }
              }
            }


            break;
          default:
            break;
        }
      }

      // The width is not cached in VStack or OSD, modes that do not use the fraction. While the
      // cache is -1 after a rebuild, every call in those modes runs the sizing branch again.
      if (mode != PanelsLayoutManager.EPLMMode.VStack && mode != PanelsLayoutManager.EPLMMode.OSD)
      {
        _LastWidthF = newWidth;
      }


      PanelsLayout.UpdateDivState2(PanelsLayout._OsdParentPanel.Root2);

      // Hard cast: the window's left menu manager must be the Forms implementation, or an
      // InvalidCastException is thrown.
      var leftMenu = (LeftMenu.LeftMenuPanelManagerForms)OwnerAppWindow.LeftMenuPanelManager;
      leftMenu.ApplySafeArea();

      if (OwnerAppWindow.OSD != null)
      {
        OwnerAppWindow.OSD.ApplySafeArea();
      }
    }


    /// <summary>
    /// Subscribed in the constructor when the window has an OSD.
    /// </summary>
    private void OSD_OnChangeMode()
    {
      PanelsLayout.UpdateDivState2(PanelsLayout._OsdParentPanel.Root2);
    }

    bool _bInited = false;
    double MinOsdPanelHeight = -1;
    /// <summary>
    /// Sets the OSD panel height directly. The next UpdateLayout rebuild resets it to -1.
    /// </summary>
    public void OnRadioOnTopMinHeightChange(double h)
    {
      MinOsdPanelHeight = h;
      OsdPanel.HeightRequest = h;
    }
  }
}
