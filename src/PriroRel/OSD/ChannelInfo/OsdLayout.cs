/*
 * Builds the channel-information on-screen panel and its indicator buttons on a Xamarin.Forms
 * grid. ChannelInfoZonesLayout places empty zones (caption, logo, programme caption, left-bottom,
 * timeshift, indicators, right panel) into a grid and moves them at runtime as the right panel,
 * caption length or phone-portrait mode change. OSDChannelInfo builds that layout first and then,
 * in CreateView, links ChannelInfoViews and ChannelInfoModel to it and hands its root to the base
 * panel. Key presses, periodic updates and teardown are passed to the model. IndicatorsManager
 * acts as the factory that fills the indicators zone with IndicatorButton and ProgTVosdButtonsDiv
 * instances, and IndicatorNavigationButtons adds a timeshift navigation strip to the same zone.
 */
using CPC;
using static CPC.PlatformDepended;
using PriroRel.MyViews;
using PriroRel.VideoPanels;
using System;
using System.Collections.Generic;
using UIC;
using UIC.AppWindows;
using UIC.OSD.ChannelInfo;
using UIC.OSD.ChannelInfo.Indicators;
using NoPCL;
using PriroRel.MyViews.Helpers;
using Xamarin.Forms;
using UIC.Managers;
using CPC.Engines;
using UIC.Actions;
using CPC.Customization;
using JalneRia;
using UIC.Helpers;

namespace PriroRel.OSD.ChannelInfo
{
    /// <summary>
    /// GridAdd is called as (view, column, row) throughout. Base layout has four auto rows
    /// (caption, programme caption, left-bottom, timeshift) and two columns; a third column, a
    /// fifth row for bottom indicators and one more row for phone-portrait mode are added and
    /// removed at runtime.
    /// </summary>
    class ChannelInfoZonesLayout
    {
        private bool _bRightPanelVisible = true;
        /// <summary>
        /// Setting a new value re-runs UpdateForRightPanels, which adds or removes the third
        /// column; repeated equal values are ignored, so the column is never added twice.
        /// </summary>
        public bool bRightPanelVisible
        {
            get { return _bRightPanelVisible; }
            set
            {
                if (_bRightPanelVisible != value)
                {
                    _bRightPanelVisible = value;
                    UpdateForRightPanels();
                }
            }
        }

        public Layout RootView => _Grid;

        /// <summary>
        /// True unless the video panel is in Middle mode in landscape; only then do the indicators
        /// sit top right in row 0.
        /// </summary>
        public bool bIndicatorsInBottom => OwnerAppWindow.VideoPanelManager.VideoPanelMode != EVideoPanelMode.Middle || OwnerAppWindow.DisplayState.IsPortrait;

        public bool bSmallIndicatorsBottoms => true;

        /// <summary>
        /// When false, IndicatorsZone2 is never placed in the grid and the other methods skip
        /// moving it.
        /// </summary>
        public bool bNeedIndicatorsInOsd => !GlobalUI.bOsdButtonsInBottom || OwnerAppWindow.VideoPanelManager.VideoPanelMode != EVideoPanelMode.TouchTransparencyWithoutBar;

        public bool bLongCaptionMode
        {
            get { return _bLongCaptionMode; }
            set
            {
                if (_bLongCaptionMode != value)
                {
                    _bLongCaptionMode = value;
                    // Only the top-right placement is shifted: with a long caption the indicators
                    // move to row 1, otherwise they stay in row 0 beside the caption.
                    if (bNeedIndicatorsInOsd && !bIndicatorsInBottom && !OwnerAppWindow.DisplayState.IsPortrait)
                        Grid.SetRow(IndicatorsZone2, value ? 1 : 0);
                }
            }
        }

        public CaptionLabel TopCaptionCaptionLabel = new CaptionLabel();
        public StackLayout IndicatorsZone2 = new StackLayout();
        public Image LogoView = new Image();
        public StackLayout EpgCaptionZone = new StackLayout();
        public StackLayout RightPanelZone = new StackLayout();
        public Grid LeftBottomZone = new DefaultFrameworkGrid("LeftBottomZone");
        public StackLayout TimeshiftPanelZone = new StackLayout();

        // Private
        private Grid _Grid;
        public bool _bLongCaptionMode;
        AppWindow OwnerAppWindow;
        bool _PortretPhoneStyle;

        public ChannelInfoZonesLayout(AppWindow w)
        {
            OwnerAppWindow = w;
            Init();
        }

        /// <summary>
        /// True only when the OS supports window drag and drop and the panel is in one of the two
        /// touch-transparency modes.
        /// </summary>
        public bool IsDragAndFromByCaption()
        {
            if (!DisplayState.IsOsSupportedDragAndDropWnd)
                return false;
            EVideoPanelMode m = this.OwnerAppWindow.VideoPanelManager.VideoPanelMode;
            return m == EVideoPanelMode.TouchTransparencyWithBar || m == EVideoPanelMode.TouchTransparencyWithoutBar;
        }

        /// <summary>
        /// Kept as a single instance so UpdateForRightPanels can remove exactly the definition it
        /// added and add it again later.
        /// </summary>
        ColumnDefinition _RightColumnCopy;
        void Init()
        {
            // Star width 1 against the middle column's star width 2, so the right panel gets one
            // third of the space left after the auto-width logo column.
            _RightColumnCopy = new ColumnDefinition(){Width = new GridLength(1, GridUnitType.Star)};  // Ddue runtime Add/Remove - будет устанавливаться при добавлении правой колонки
            _Grid = new DefaultFrameworkGrid("ChannelInfoZonesLayout.Grid")
            {
                RowDefinitions =
                {
                    new RowDefinition() {Height = GridLength.Auto},
                    new RowDefinition() {Height = GridLength.Auto},
                    new RowDefinition() {Height = GridLength.Auto},
                    new RowDefinition() {Height = GridLength.Auto},
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition() {Width = new GridLength(1, GridUnitType.Auto)},
                    new ColumnDefinition() {Width = new GridLength(2, GridUnitType.Star)},
                },
                Margin = new Thickness(Dimentions.LeftRightBorder, Dimentions.LeftRightBorder / 2, Dimentions.LeftRightBorder, Dimentions.LeftRightBorder),

            };
            
            
            // Caption in column 1, row 0; the logo spans rows 0 and 1 of column 0, so the caption
            // and the programme caption below it both sit beside it.
            _Grid.GridAdd(TopCaptionCaptionLabel, 1, 0);
            _Grid.GridAdd(LogoView, 0, 0);
            Grid.SetRowSpan(LogoView, 2);
            _Grid.GridAdd(EpgCaptionZone, 1, 1);
            _Grid.GridAdd(LeftBottomZone, 0, 2);
            Grid.SetColumnSpan(LeftBottomZone, 2);
            LeftBottomZone.VerticalOptions = LayoutOptions.Fill;
            LeftBottomZone.Margin = new Thickness(0, Dimentions.CaptionAndDescriptionMinusDiv, 0, 0);
            _Grid.GridAdd(TimeshiftPanelZone, 0, 3);
            var SmallIndicatorMode = bSmallIndicatorsBottoms;
            // Indicators are laid out only with touch input, when customization does not hide the
            // caption indicator buttons and when bNeedIndicatorsInOsd holds.
            if (bNeedIndicatorsInOsd && InputTypeManager.bTouchPressent && CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.CaptionIndicatorButtons) == false)
            {
                if (bIndicatorsInBottom)
                {
                    // Кнопочки в нижней строке, под краткой информацией.
                    _Grid.RowDefinitions.Add(new RowDefinition() { Height = SmallIndicatorMode ? Dimentions.OsdIndicatorButtonSize : Dimentions.ToolBarButtonSize });
                    // The new row is index 4, the last one; ApplyPortretPhoneStyle relies on this
                    // index when it moves the indicators back.
                    _Grid.GridAdd(IndicatorsZone2, 0, _Grid.RowDefinitions.Count-1);
                    if (OwnerAppWindow.VideoPanelManager.VideoPanelMode == EVideoPanelMode.Middle)
                    {
                        IndicatorsZone2.HorizontalOptions = LayoutOptions.Center;
                    }
                    else
                    {
                        IndicatorsZone2.HorizontalOptions = LayoutOptions.Center;
                    }
                }
                else
                {
                    // Кнопочки справа вверху.
                    _Grid.GridAdd(IndicatorsZone2, 0, 0);
                    IndicatorsZone2.HorizontalOptions = LayoutOptions.End;
                }
                IndicatorsZone2.Orientation = StackOrientation.Horizontal;
                IndicatorsZone2.Spacing = Dimentions.ToolBarButtonDiv;
                IndicatorsZone2.VerticalOptions = LayoutOptions.FillAndExpand;
            }
            RightPanelZone.Margin = new Thickness(0, Dimentions.CaptionAndDescriptionMinusDiv, 0, 0);
            RightPanelZone.Padding = new Thickness(Dimentions.LeftRightBorder, 0, 0, 0);
            RightPanelZone.VerticalOptions = LayoutOptions.Fill;
            // The drag-and-drop view spans rows 0-2 and both base columns and is added after the
            // zones, so it lies above them in drawing order.
            if (IsDragAndFromByCaption())
            {
                // MiddlePanelTouchTransparencyView - чтобы drag&drop, когда Panel в Middle позиции.
                MiddlePanelTouchTransparencyView dndView = new MiddlePanelTouchTransparencyView(OwnerAppWindow);
                _Grid.GridAdd(dndView, 0, 0);
                Grid.SetRowSpan(dndView, 3);
                Grid.SetColumnSpan(dndView, 2);
            }
            // With bRightPanelVisible starting true this adds the third column and places
            // RightPanelZone at column 2, rows 1-2.
            UpdateForRightPanels();
            _Grid.SizeChanged += _Grid_SizeChanged;
        }

        private void _Grid_SizeChanged(object sender, EventArgs e)
        {
            this.ApplyPortretPhoneStyle();
        }

        /// <summary>
        /// Toggles only when the phone-indicator mode reported by the model differs from the stored
        /// flag, so repeated SizeChanged events with no mode change do nothing.
        /// </summary>
        void ApplyPortretPhoneStyle()
        {
            if (_PortretPhoneStyle == UICChannelInfoModel.IsPhoneIndicatorMode(OwnerAppWindow))
                return;
            _PortretPhoneStyle = !_PortretPhoneStyle;

            if (_PortretPhoneStyle)
            {
                // Adding the extra row keeps row index 4 available: with 4 base rows it creates
                // row 4, and when Init already added row 4 it adds row 5 and the indicators stay
                // in row 4.
                this._Grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(0, GridUnitType.Auto) });  // Ddue runtime Add/Remove
                if (bNeedIndicatorsInOsd)
                {
                    Grid.SetRow(this.IndicatorsZone2, 4);
                    this.IndicatorsZone2.HorizontalOptions = LayoutOptions.Center;
                }
            }
            else
            {
                // Removes the row added on entering this mode, which is always the last one
                // because the toggle alternates strictly.
                this._Grid.RowDefinitions.RemoveAt(this._Grid.RowDefinitions.Count - 1);  // Ddue runtime Add/Remove
                if (bNeedIndicatorsInOsd)
                {
                    // Back to Init's place: their own bottom row (row 4) if Init added one, else the top right.
                    bool bBottom = this._Grid.RowDefinitions.Count > 4;
                    Grid.SetRow(this.IndicatorsZone2, bBottom ? 4 : 0);
                    this.IndicatorsZone2.HorizontalOptions = bBottom ? LayoutOptions.Center : LayoutOptions.End;
                }
            }
        }

        /// <summary>
        /// Spans are set before the column is added or removed. With the panel visible the caption
        /// spans columns 1-2 and the indicators and timeshift zones span 0-2; without it they
        /// shrink to 1 and 0-1.
        /// </summary>
        void UpdateForRightPanels()
        {
            // После изменения ширины всех колонок - начинают устанавливаться правильно RowSpan-ы, при выводе резервной CaptionLabel-и
            Grid.SetColumnSpan(TopCaptionCaptionLabel, bRightPanelVisible ? 2 : 1);
            if (bNeedIndicatorsInOsd)
                Grid.SetColumnSpan(IndicatorsZone2, bRightPanelVisible ? 3 : 2);
            Grid.SetColumnSpan(TimeshiftPanelZone, bRightPanelVisible ? 3 : 2);
            if (bRightPanelVisible)
            {
                _Grid.ColumnDefinitions.Add(_RightColumnCopy); //add RunTime Right-Panel-Column
                _Grid.GridAdd(RightPanelZone, 2, 1);
                Grid.SetRowSpan(RightPanelZone, 2);
            }
            else
            {
                _Grid.Children.Remove(RightPanelZone);
                _Grid.ColumnDefinitions.Remove(_RightColumnCopy);
            }
        }
    }

    class OSDChannelInfo : BaseUIBottomPanel
    {

        /// <summary>
        /// Created in the constructor, while views and model are created only in CreateView; until
        /// then _Model is null and the overrides below return early.
        /// </summary>
        ChannelInfoZonesLayout _Zones;
        ChannelInfoViews _Views;
        ChannelInfoModel _Model;

        bool _bIsManualChannelInfo;
		
		internal UIC.OSD.ChannelInfo.UICChannelInfoModel ChannelInfoModel { get { return _Model; } }

        public OSDChannelInfo(AppWindow o, bool isManualChannelInfo) : base(o)
        {
            _bIsManualChannelInfo = isManualChannelInfo;
            _Zones = new ChannelInfoZonesLayout(o);
        }

        /// <summary>
        /// Order matters: the views need the zones, the model needs the views, and the views' Init
        /// receives the finished model before the model's AfterInit runs.
        /// </summary>
        public override View CreateView()
        {
            _Views = new ChannelInfoViews(this.OwnerAppWindow, _Zones);
            _Model = new ChannelInfoModel(_Views, _bIsManualChannelInfo);
            _Views.Init(_Model);
            _Model.AfterInit();

            return _Zones.RootView;
        }

        public override void AfterCreate()
        {
        }

        /// <summary>
        /// Keys are ignored while a left-panel menu mode is active. The model sees each key first
        /// and its answer wins when it handles it. Otherwise left and right are consumed on both
        /// down and up but act only on key down; exceptions are logged and the key is reported
        /// unhandled.
        /// </summary>
        public override bool OsdOnKeypress(UIC.Helpers.UICKeyEventArgs args, ref bool ProcessByGui)
        {
            try
            {
                if (LeftPanelMode.IsNone(this.OwnerAppWindow.IUIMainApi_GetMenuMode()) == false)
                    return false;
                bool bProcessed;
                if (_Model.OnKeypress(args, out bProcessed))
                    return bProcessed;

                MyKeycode k = args.UpdatedKey;
                switch (k)
                {
                    case MyKeycode.KEYCODE_DPAD_LEFT: 
                    case MyKeycode.KEYCODE_DPAD_RIGHT:
                        if (args.bIsDown)
                            ActionsManager._m.DoFirstLeftRight(OwnerAppWindow, args.Key);
                        return true;
                }
            }
            catch (Exception e)
            {
                UILog.Log("OsdOnKeypress " + e.ToString());
            }
            return false;
        }

   


        public override void UpdateInformation()
        {
            if (_Model == null)
                return;
            // Same lock as OnDestroy, so an update cannot run while the model is being destroyed.
            lock (_Model)
            {
                if (_Model._bWorking == false)
                    return;
                _Model.UpdateSizeMode();
                _Model.OnSetChannel();
            }
        }

        public override void OnDestroy()
        {
            if (_Model == null)
                return;
            // Cleared before taking the lock so any UpdateInformation that gets the lock
            // afterwards returns without touching the model.
            _Model._bWorking = false;
 
            lock (_Model)
            {
                _Model.OnDestroy();
                base.OnDestroy();
            }
        }

        public override void OnTimer()
        {
            if (_Model != null)
                _Model.OnTimer();
        }

    }

    class IndicatorNavigationButtons : IndicatorBase
    {
        NavigationButtons _NavigationButtons;
        StackLayout _ButtonsLayout;
        ChannelInfoTimeShiftModel _TSManager;

        public IndicatorNavigationButtons(object parent, IIndicatorButtonFactory f, ChannelInfoTimeShiftModel ts) : base(parent, f)
        {
            _TSManager = ts;
        }

        /// <summary>
        /// The inner strip is created once and reused on later calls; it copies the parent's
        /// spacing and keeps a ButtonsDiv-wide left margin.
        /// </summary>
        public override void Create(object p)
        {
            StackLayout _p = (StackLayout)p;
            if (_ButtonsLayout == null)
            {
                _ButtonsLayout = new StackLayout()
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = _p.Spacing,
                    Margin = new Thickness(Dimentions.ButtonsDiv, 0, 0, 0)
                };
                _p.Children.Add(_ButtonsLayout);
            }
        }

        /// <summary>
        /// NavigationButtons is built lazily the first time the indicator becomes visible and kept
        /// afterwards; later changes only toggle the strip's visibility, and nothing happens while
        /// the state is unchanged.
        /// </summary>
        public override void UpdateVisible2(IndicatorBase.UpdateVisibleParams p)
        {
            IsVisible2 = bAllowForVisible && IsItRequiredToShow(p);
            if (IsVisible2 != _bLastVisibleState)
            {
                if (_NavigationButtons == null && IsVisible2)
                {
                    _NavigationButtons = new NavigationButtons(
                        this._ButtonsLayout, 
                        this._TSManager._PanelTimeShiftBar, 
                        this.OwnerAppWindow);
                }

                _bLastVisibleState = IsVisible2;
                _ButtonsLayout.IsVisible = IsVisible2;
            }
            
        }

        public override string GetResourceID()
        {
            return "";
        }

        public override void OnClick() { }

        protected override bool IsItRequiredToShow(IndicatorBase.UpdateVisibleParams p)
        {
            return base.OwnerAppWindow.VideoPanelManager.IsTimeshiftNavigationMode();
        }

    }

    class IndicatorButton : IIndicatorButton
    {
        protected ImageButtonView _Button;
        IndicatorBase _Owner;
        double _Width;

        public ImageButtonView Button => _Button;

        public IndicatorButton(IndicatorBase o)
        {
            _Owner = o;
        }

        /// <summary>
        /// The button starts hidden until UpdateLogoImageAndVisible applies the owner's state, and
        /// clicks are routed to the owning indicator's OnClick.
        /// </summary>
        public void CreateButton(StackLayout parent, bool smallButtonMode)
        {
            _Button = new ImageButtonView(false);           
            _Button.IsVisible = false;
            OnResize(smallButtonMode, false);
            _Button.VerticalOptions = LayoutOptions.Center;
            _Button.HorizontalOptions = LayoutOptions.Center;
            _Button._FormsMyControlHelper.Click += _Owner.OnClick;
            parent.Children.Add(_Button);
        }

        /// <summary>
        /// Image and visibility are applied through Sync.UIRunAsync and read the owner's current
        /// IsVisible2 at that time; nothing happens if the button was never created.
        /// </summary>
        public void UpdateLogoImageAndVisible()
        {
            Sync.UIRunAsync(() =>
            {
                if (_Button != null)
                {
                    _Button.UpdateLogoImage(_Owner.IsVisible2, _Owner.GetResourceID());
                    _Button.IsVisible = _Owner.IsVisible2;
                }
            });
        }

        public double GetWidth()
        {
            return _Width;
        }

        /// <summary>
        /// Buttons are square; needDiv is not used here.
        /// </summary>
        public void OnResize(bool smallButtonMode, bool needDiv)
        {
            _Width = smallButtonMode ? Dimentions.OsdIndicatorButtonSize : Dimentions.ToolBarButtonSize;
            _Button.WidthRequest = _Width;
            _Button.HeightRequest = _Width;
        }
    }

    class ProgTVosdButtonsDiv : IButtonsDiv
    {
        double _Width;
        Grid _Grid = new Grid();

        public ProgTVosdButtonsDiv(object parent, bool smallButtonMode, bool needDiv)
        {
            this.OnResize(smallButtonMode, needDiv);
            ((StackLayout)parent).Children.Add(_Grid);
        }

        /// <summary>
        /// The comparison uses the current IsVisible, so a change already queued but not yet
        /// applied may be queued again.
        /// </summary>
        public override void SetVisible(bool v)
        {
            if (_Grid.IsVisible != v)
            {
                Sync.UIRunAsync(() => _Grid.IsVisible = v);
            }
        }

        public override double GetWidth()
        {
            return _Width;
        }

        public override void OnResize(bool smallButton, bool needDiv)
        {
            // A divider is half a button wide, e.g. a button size of 40 gives 20. When needDiv is
            // false the grid gets width 0, yet GetWidth still reports the half width.
            _Width = (smallButton ? Dimentions.OsdIndicatorButtonSize : Dimentions.ToolBarButtonSize) / 2;
            _Grid.WidthRequest = needDiv ? _Width : 0;
        }
    }

    class IndicatorsManager : UICIndicatorsManager, IIndicatorButtonFactory
    {
        public AppWindow OwnerAppWindow = null;

        public IndicatorsManager(StackLayout parent, ChannelInfoTimeShiftModel ts, UICChannelInfoModel model, AppWindow appWindow, 
            bool inOsdChannelInfo, 
            bool smallButtons, 
            EButtons eButtons)
        {
            OwnerAppWindow = appWindow;
            // Set before base.Init because that call is handed this object as the factory, and
            // CreateButtonsDiv reads _bNeedDiv.
            UpdateNeedDiv();
            base.Init(this, parent, ts, model, inOsdChannelInfo, 
                smallButtons, parent.Spacing, 
                eButtons);
        }

        bool _bNeedDiv;

        void UpdateNeedDiv()
        {
            // Dividers are needed only in the two touch-transparency video panel modes.
            _bNeedDiv =
                OwnerAppWindow.VideoPanelManager.VideoPanelMode == EVideoPanelMode.TouchTransparencyWithBar ||
                OwnerAppWindow.VideoPanelManager.VideoPanelMode == EVideoPanelMode.TouchTransparencyWithoutBar;
        }

        public IIndicatorButton CreateIndicatorButton(object parent, IndicatorBase ib)
        {
            IndicatorButton b = new IndicatorButton(ib);
            b.CreateButton((StackLayout)parent, _SmallButtonsMode);
            return b;
        }

        public IButtonsDiv CreateButtonsDiv(object parent)
        {
            return new ProgTVosdButtonsDiv(parent, this._SmallButtonsMode, _bNeedDiv);
        }

        public AppWindow GetOwnerUicWindow()
        {
            return this.OwnerAppWindow;
        }

        /// <summary>
        /// _bNeedDiv is recomputed on every call, but existing buttons and dividers are resized
        /// only when the small-button flag changes, so a new _bNeedDiv alone reaches only dividers
        /// created afterwards. Visibility is recalculated for the given zone width each time.
        /// </summary>
        public void OnResize(double zoneWidth, bool smallButtons)
        {
            UpdateNeedDiv();
            if (_SmallButtonsMode != smallButtons)
            {
                _SmallButtonsMode = smallButtons;
                foreach (IBaseForButtonAndDiv c in _AllButtons)
                {
                    if (c != null)
                        c.OnResize(smallButtons, _bNeedDiv);
                }
            }
            UpdateVisibleOfButtons(zoneWidth);
        }
    }

}
