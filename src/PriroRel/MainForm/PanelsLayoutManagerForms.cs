/*
 * Builds and owns the main window's Xamarin.Forms panel tree. A root grid holds a gradient
 * background; the left panel stacks a thin divider, a caption area and a menu host; the bottom OSD
 * host sits in its own panel. Size calculations for the left menu and OSD are handed to
 * LeftMenuAndOsdLayoutManager, and video panel margins to VideoPanelsLayoutManagerWithLowChild.
 * Root size changes, window resize callbacks and menu children being added or removed all lead to
 * UpdatePanelSizes, which does nothing while bSkipLayoutChanges is set, and most of them then
 * resize the video panels. The top app header is created or dropped by UpdateAppMenuHeader
 * whenever options or touch presence change.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;

using PriroRel.MyViews;
using CPC.Customization;
using UIC.AppWindows;
using UIC.VideoPanels;
using static CPC.PlatformDepended;
using NoPCL;
using CPC.Engines.ProgEngine;
using PriroRel.PopupDialogs;
using UIC.Managers;
using PriroRel.FtvAppWindows;
using JalneRia;
using UIC.Layouts;
using PriroRel.Code;
using UIC.MultiChannel;

namespace PriroRel.MainForm
{
    ///
    /// Дополнительно обрамляет всю информацию левыми и правыми оформлениями
    ///
    public class PanelsLayoutManagerForms : UIC.AppWindows.PanelsLayoutManager
    {
        #region Main Panels

        /// 
        /// This is basic layout on the entire screen - include background layout.
        /// 
        Grid _RootLayout = new DefaultFrameworkGrid("RootLayout");
        /// 
        /// Grid containner
        /// 
        internal Grid RootLayout { get { return _RootLayout;} }

        /// <summary>
        /// Gradient background added first to cell 0,0 of the root grid, so later children draw
        /// over it; it spans every row when rows exist. Its type is switched through
        /// SetBackgroundType.
        /// </summary>
        NativeGradientBackground _BackgroundView = new NativeGradientBackground();
        /// 
        /// Root Layout
        /// 
        internal View MainRootLayout { get { return _RootLayout; } }

        /// Root-Grid
        /// |-_EpgDivFrame          /// |-_ResizeDivFrame      /// |-_LeftTopCaptionLayout (StackContainer)
        /// | |-LeftPanelGrid
        /// |   |-head
        /// |   |_Menu
        /// |_OsdParentPanel
        ///  |-OsdPanel   ///  |-LeftPanelCaption  ///  |-FooterPanel

        /// Top Ruler
        StackLayout _EpgDivFrame = new StackLayout();
        /// <summary>
        /// Hidden by default and colored SecondColor; OnBeginResize shows it only in landscape, and
        /// OnEndResize hides it again.
        /// </summary>
        internal StackLayout _ResizeDivFrame = new StackLayout();
        /// Left Top Icon and Caption
        internal StackLayout LeftTopCaptionLayout { get { return _LeftTopCaptionLayout; } }
        /// <summary>
        /// Second child of _LeftPanel, after the divider; its height is subtracted in
        /// GetLeftPanelMenuPlaceHeight.
        /// </summary>
        StackLayout _LeftTopCaptionLayout = new DefaultFrameworkStackLayout("leftCaption");

        /// Left Panel Container
        /// Plm0 // epg | icon+caption | menu
        /// Plm1 - same, but without caption

        internal GradientStackLayout2 _LeftPanel = new GradientStackLayout2(true, true);

        ///
        /// Контейнер для "левого" меню
        ///
        public Grid _LeftPanelMenuPlace = new DefaultFrameworkGrid("LeftPanelMenuPlace");

        /// Bottom Panel
        internal GradientStackLayout2 _OsdParentPanel = new GradientStackLayout2(true, true);

        #endregion

        /// <summary>
        /// Created first in the constructor; it does the real size calculations for the left menu
        /// and OSD, and it receives OSD host size changes directly.
        /// </summary>
        internal LeftMenuAndOsdLayoutManager _LeftMenuAndOsdLayoutManager;

        public ButtonsPanelForRadio _ButtonsPanelForRadio;

        /// <summary>
        /// The layout manager is created and the window's PanelsLayout is pointed at this object
        /// before any child is built or any handler is attached.
        /// </summary>
        public PanelsLayoutManagerForms(UIC.AppWindows.AppWindow wnd) : base(wnd)
        {
            _LeftMenuAndOsdLayoutManager = new LeftMenuAndOsdLayoutManager(this);
            wnd.PanelsLayout = this;
            
            // With the app header supported, the root grid gets an auto-height row 0 for the
            // header and a star row 1 for the menu and OSD, recorded in
            // RootLayoutLeftMenuAndOsdIndex. Otherwise no rows are defined and the index stays 0.
            if (UIC.TopMenu.UicTopMainMenu.IsGoodOS4AppHeader)
            {
                _RootLayout.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });                

                _RootLayout.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Star });
                _RootLayout.RowSpacing = 0;
                RootLayoutLeftMenuAndOsdIndex = 1;
            }

            FrameworkConverter.GridAdd(_RootLayout, _BackgroundView, 0, 0);
            if(_RootLayout.RowDefinitions.Count>0)
                Grid.SetRowSpan(_BackgroundView, _RootLayout.RowDefinitions.Count);

            _LeftPanelMenuPlace.BackgroundColor = MyColors.Transparent;

            // Must be set before the SizeChanged subscription below, because OnMainLayoutSized
            // calls ResizeVideoPanels on it without a null check.
            VideoPanelsLayout = new VideoPanelsLayoutManagerWithLowChild(this);

            UpdateAppMenuHeader();

            // Only the NetCore platform follows touch presence changes; on other platforms the
            // header is re-evaluated only through the options event.
            if (GlobalCPC.CpcPlatform == EFrameworkType.NetCore)
            {
                UIC.Managers.InputTypeManager.TouchPresentChanged += OnTouchPresentChanged;
            }

            MainRootLayout.SizeChanged += OnMainLayoutSized;
            // Safe area insets are applied on the left, top and bottom only; the right edge gets
            // 0.
            _LeftPanel.Padding = new Thickness(FTVDisplayState.SafeAreaPadding.Left, FTVDisplayState.SafeAreaPadding.Top, 0, FTVDisplayState.SafeAreaPadding.Bottom);

            // The divider is 1 unit high and is the first child of the left panel; UpdateDivState2
            // later decides its visibility and color.
            _EpgDivFrame.HeightRequest = 1;
            _EpgDivFrame.HorizontalOptions = LayoutOptions.FillAndExpand;
            _EpgDivFrame.BackgroundColor = JalneRia.MyColors.portret_epg_div_color;
            _LeftPanel.Add(_EpgDivFrame);

            _LeftTopCaptionLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
            _LeftTopCaptionLayout.VerticalOptions = LayoutOptions.Fill;
            _LeftPanel.Add(_LeftTopCaptionLayout);

            _LeftPanelMenuPlace.HorizontalOptions = LayoutOptions.FillAndExpand;
            _LeftPanelMenuPlace.VerticalOptions = LayoutOptions.FillAndExpand;
            _LeftPanel.Add(_LeftPanelMenuPlace);

            // The same handler is hooked to both add and remove, so any change in the menu host's
            // children re-runs the panel layout.
            _LeftPanelMenuPlace.ChildAdded += _LeftPanelMenuPlace_ChildAdded;
            _LeftPanelMenuPlace.ChildRemoved += _LeftPanelMenuPlace_ChildAdded;

            _OsdParentPanel.Root2.SizeChanged += _LeftMenuAndOsdLayoutManager._OsdParentPanel_SizeChanged;

            _ResizeDivFrame.BackgroundColor = MyColors.SecondColor;
            _ResizeDivFrame.IsVisible = false;
            UIC.Options.OnShowAppMenuHeaderChanged += UpdateAppMenuHeader;
        }

        internal void SetBackgroundType(NativeGradientBackground.EBackgroundType type, bool force)
        {
            _BackgroundView.SetBackgroundType(type, force);
        }

        ///
        /// Отобразить Touch мышей?
        /// - Включиться верхнее меню
        ///
        void OnTouchPresentChanged()
        {
            // When a header already exists this returns at once; only the no-header case is
            // re-checked, on the UI thread, and the menu is refreshed if a header was created.
            if (TopMenu != null)
            {
                return;
            }

            Sync.UIRunAsync(new Action(() =>
                {
                    UpdateAppMenuHeader();

                    if (TopMenu != null)
                        TopMenu.RefreshMainMenu();
                }));
        }

        //
        // "Верхнее меню"
        //
        internal int RootLayoutLeftMenuAndOsdIndex = 0;

        /// 
        /// Поддержка "Верхнего меню"
        /// 
        internal FtvAppWindows.AppHeaderTopMenu.TopMenuAppHeader TopMenu = null;

        /// <summary>
        /// Acts only when the wanted state differs from whether TopMenu exists, so repeated calls
        /// create or drop the header once. When hiding, OnDisableAppHeader runs before the
        /// reference is cleared.
        /// </summary>
        public void UpdateAppMenuHeader()
        {
            bool bShow = UIC.TopMenu.UicTopMainMenu.IsAppHeaderPossible(OwnerAppWindow);

            if (bShow != (TopMenu != null))
            {
                if (bShow)
                {
                    TopMenu = new FtvAppWindows.AppHeaderTopMenu.TopMenuAppHeader(this);
                }
                else
                {
                    TopMenu.OnDisableAppHeader(this);
                    TopMenu = null;
                }
            }
        }

        public override bool IsMouseInMenuPanel()
        {
            if (!_LeftPanel.IsVisible)
                return false;

            // The position is relative to the left panel's root view. Only x is tested: with a
            // width of 300, x = 299.5 is inside and x = 300 is outside.
            double[] xy = OwnerAppWindow.PlatformDependedMouseApi.GetMousePosition(_LeftPanel.Root2);

            return (xy[0] >= 0 && xy[0] < _LeftPanel.Width);
        }

        //
        // Размеры окна меняються
        //
        public override void OnMainScreenResize()
        {
            base.OnMainScreenResize();
        }

        /// <summary>
        /// Space left for the menu host is the panel height minus the divider (only when visible)
        /// minus the caption, e.g. 800 - 1 - 60 = 739. It returns -1 while the panel has no
        /// measured height.
        /// </summary>
        public double GetLeftPanelMenuPlaceHeight()
        {
            if (_LeftPanel.Height > 0)
            {
                return _LeftPanel.Height - (_EpgDivFrame.IsVisible ? _EpgDivFrame.Height : 0) - _LeftTopCaptionLayout.Height;
            }

            return -1;
        }

        //
        // Окно изменяет размеры
        //
        public override void BeforeResizingEvents(double width, double height)
        {
            // Screen size is stored first so that the panel and video calculations below read the
            // new dimensions. The video rect is the whole window, the multichannel manager is
            // told, then panels are sized before video panels.
            OwnerAppWindow.DisplayState.UpdateScreenSize(width, height);
            _LastVideoPanelRect = new UIC.UICRect(0, 0, width, height);

            ProgTVMultiChannelManager._m.OnResizeMainLayout();
            
            UpdatePanelSizes(true, false);
            VideoPanelsLayout.ResizeVideoPanels();
        }

        /// <summary>
        /// Bounds of the owner window's content page; the owner is expected to be an
        /// AppWindowForms.
        /// </summary>
        Size RootSize => (OwnerAppWindow as AppWindowForms).AppWindowContentPage.Bounds.Size;

        /// <summary>
        /// Runs on every root size change: panels, then video panels, then popups, then the window
        /// header. The display size is passed to the engine in pixels, converted from DIP.
        /// </summary>
        private void OnMainLayoutSized(object sender, EventArgs e)
        {
            UpdatePanelSizes(true, false);
            VideoPanelsLayout.ResizeVideoPanels();

            PopupDialogsManager.OnDisplaySizeOrRotate();
            var s = RootSize;
            OwnerAppWindow.AppWindowHeaderApi.OnAppWindowSize(s.Width, s.Height);

            EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper.EnAPI_SetDisplaySize(UIC.DisplayState.DipToPixels(s.Width), UIC.DisplayState.DipToPixels(s.Height));

            ScaleIfWindowTooSmall(s.Width, s.Height);
        }

        ///
        /// Поворт экрана после увелечения/уменьшения размеров окна
        ///
        public override void AfterRotate(double width, double height)
        {
            // The screen size is updated at once; base rotation handling, the forced layout and
            // the OSD notice are deferred to the UI thread in that order.
            this.OwnerAppWindow.DisplayState.UpdateScreenSize(width, height);
            Sync.UIRunAsync(new Action(() =>
            {
                base.AfterRotate(width, height);
               
                FrameworkConverter.ForceLayout(RootLayout);

                if (OwnerAppWindow.OSD != null)
                    OwnerAppWindow.OSD.OnRotate(); 
            }));
        }

        /// <summary>
        /// Handles both ChildAdded and ChildRemoved on the menu host, and is skipped while layout
        /// changes are suppressed.
        /// </summary>
        private void _LeftPanelMenuPlace_ChildAdded(object sender, ElementEventArgs e)
        {
            if (bSkipLayoutChanges)
                return;

            UpdatePanelSizes(true, false);
        }

        /// <summary>
        /// The current _PlmMode is passed down, so a mode change takes effect in sizing only on the
        /// next call.
        /// </summary>
        protected override void UpdatePanelSizes(bool force, bool inResizeTime)
        {
            if (bSkipLayoutChanges)
                return;

            _LeftMenuAndOsdLayoutManager.UpdatePanelSizes(_PlmMode, force, inResizeTime);
        }


        /// <summary>
        /// A repeated mode returns early. A new mode updates only the divider, not the panel sizes.
        /// </summary>
        protected override void SetPlmMode2(UIC.AppWindows.PanelsLayoutManager.EPLMMode mode)
        {
            if (_PlmMode == mode)
                return;
            _PlmMode = mode;
            UpdateDivState2(_OsdParentPanel.Root2);
        }


        /// <summary>
        /// The divider shows only when the OSD is visible and taller than 1. Both top-menu modes
        /// use the standard color. The left-caption mode shows it only in portrait, transparent
        /// when the OSD is none or subtitles. Every other case hides it.
        /// </summary>
        internal void UpdateDivState2(View osdPanel)
        {
            if (_EpgDivFrame == null)
                return;

            if (osdPanel.IsVisible && osdPanel.Height > 1)
            {
                if (_PlmMode == EPLMMode.HaveTopCaptionMenuAndBottomDescriptionOsd || _PlmMode == EPLMMode.HaveTopMenuAndBottomDescriptionOsd)
                {
                    _EpgDivFrame.BackgroundColor = MyColors.portret_epg_div_color;
                    _EpgDivFrame.IsVisible = true;
                }
                else 
                if (_PlmMode == EPLMMode.HaveLeftTopCaptionPanelAndBottomDescriptionOsd && OwnerAppWindow.DisplayState.IsPortrait)
                {
                    // With no OSD object the divider keeps whatever state it had before.
                    if (OwnerAppWindow.OSD != null)
                    {
                        _EpgDivFrame.BackgroundColor = OwnerAppWindow.OSD.IsNoneOrSubtitles ? MyColors.Transparent : MyColors.portret_epg_div_color;
                        _EpgDivFrame.IsVisible = true;
                    }
                }
                else
                {
                    _EpgDivFrame.IsVisible = false;
                }
            }
            else
            {
                _EpgDivFrame.IsVisible = false;
                return;
            }
        }


        #region Контейнер для правого меню "лучший ЭПГ"

        internal GradientStackLayout2 _RightDescriptionLayout = null;

        /// <summary>
        /// The first non-null view lazily creates the right frame and adds it through the layout
        /// manager. A null view removes and discards the frame. A null view when there is no frame
        /// does nothing.
        /// </summary>
        public void SetRightDescriptionView(Layout vv)
        {
            if (_RightDescriptionLayout == null)
            {
                if (vv == null)
                    return;
                _RightDescriptionLayout = new GradientStackLayout2(true, true);
                _RightDescriptionLayout.SetBackgroundType(NativeGradientBackground.EBackgroundType.LeftPanelOnlyLeft, true);

                var border = UIC.Dimentions.LeftRightBorder;
                // The top margin is the last toolbar height, so the frame starts below the
                // toolbar; the sides use the standard border.
                _RightDescriptionLayout.Margin = new Thickness(border, UIC.Layouts.ExpandedButtonPanelForLeftCaptionMenu.g_LastToolbarHeight, border, 0);

                _LeftMenuAndOsdLayoutManager.AddRightChListDescriptionFrame(_RightDescriptionLayout.Root2);
            }
            else if (vv == null)
            {
                _LeftMenuAndOsdLayoutManager.RemoveRightChListDescriptionFrame(_RightDescriptionLayout.Root2);
                _RightDescriptionLayout = null;
                return;
            }

            // Reached for every non-null view, so the content is replaced on each call.
            _RightDescriptionLayout.Content = vv;
        }

        #endregion

        #region Resizing events

        /// <summary>
        /// Landscape shows the resize divider, and portrait forces the EPG divider visible. The
        /// caption model is told before the base handling.
        /// </summary>
        public override void OnBeginResize(bool fromTouch)
        {
            _bIsResizeMode = true;
            if (!OwnerAppWindow.DisplayState.IsPortrait)
            {
                _ResizeDivFrame.IsVisible = true;
            }
            else
            {
                _EpgDivFrame.IsVisible = true;
            }
            if (OwnerAppWindow.LeftMenuPanelCaptionModel != null)
                OwnerAppWindow.LeftMenuPanelCaptionModel.OnResizeBegin(fromTouch);
            base.OnBeginResize(fromTouch);
        }

        /// <summary>
        /// Base handling runs first. The divider is then recomputed, because OnBeginResize may have
        /// forced it visible in portrait.
        /// </summary>
        public override void OnEndResize()
        {
            base.OnEndResize();
            _ResizeDivFrame.IsVisible = false;
            _bIsResizeMode = false;
            UpdatePanelSizes(true, false);
            UpdateDivState2(_OsdParentPanel.Root2);
            if (OwnerAppWindow.LeftMenuPanelCaptionModel != null)
                OwnerAppWindow.LeftMenuPanelCaptionModel.OnResizeEnd();
            
        }
        #endregion

        #region Доп. поддержка для FTV 2.1
        ///
        /// Поддержка PIP - Video panels
        ///        
        public VideoPanelsLayoutManagerBase VideoPanelsLayout = null;

        /// <summary>
        /// Only assigned in BeforeResizingEvents, as a rect at 0,0 with the window size.
        /// </summary>
        private UIC.UICRect _LastVideoPanelRect = default(UIC.UICRect);
        public void SetMainVideoPanelColor(Color c)
        {
            VideoPanelsLayout.SetMainVideoPanelColor(c);
        }

        public void ScaleIfWindowTooSmall(double width, double height)
        {
        }
        #endregion

        #region  Radio on top

        //
        // Размер кнопочного меню уменшился из-за того, что покаже новостной ticker. Айдейки из-за этого в кнопочном меню могут вылезти за экран.
        //
        public void OnRadioOnTopMinHeightChange(double h)
        {
            _LeftMenuAndOsdLayoutManager.OnRadioOnTopMinHeightChange(h);
        }
        #endregion

        #region Dialog support

        /// <summary>
        /// Added to cell 0,0 after the existing children, so the dialog draws above the background
        /// and panels. It spans every row, covering the header row too.
        /// </summary>
        internal void AddPopupDialog(PopupBaseDialog p)
        {
            FrameworkConverter.GridAdd(_RootLayout, p, 0, 0);
            if (_RootLayout.RowDefinitions.Count > 0)
                Grid.SetRowSpan(p, _RootLayout.RowDefinitions.Count);
        }

        internal void RemovePopupDialog(PopupBaseDialog p)
        {
            _RootLayout.Children.Remove(p);
        }
        #endregion

        /// <summary>
        /// A negative top margin lifts the whole root layout: a shift of 50 gives a top margin of
        /// -50, and 0 restores it.
        /// </summary>
        public void SetMenuVertShift(double shift)
        {
            _RootLayout.Margin = new Thickness(0, -shift, 0, 0);
        }
    }
}
