/*
 * Builds and drives an equalizer panel for video OSD and radio screens: a grid holding an optional
 * spectrum view, an optional band-slider panel and, when the window's video panel mode is Video, a
 * row of buttons with a preset-name label. CreateView4 must run first. It lays out the grid for
 * the chosen EEqLayoutMode, creates a timer and subscribes to playback status; OnDestroy releases
 * the timer, the subscription and the engine spectrum. The timer ticks every 300 ms, or every 50
 * ms while the spectrum is shown. On each tick it re-queries Main.GetEqualizer on the UI thread,
 * rebuilding buttons, preset text and spectrum only when equalizer availability flips, and
 * otherwise refreshing the spectrum and buttons. Spectrum and radio band visibility are kept in
 * Options, and the bands panel calls back through the IEqualizerIternalApi methods for value
 * changes, preset selection, focus and closing.
 */
using BaseEngine;
using CPC;
using CPC.Customization;
using CPC.Engines;
using CPC.Engines.Settings;
using CPC.Loc;
using static CPC.PlatformDepended;
using PriroRel.MyViews;
using PriroRel.MyViews.Helpers;
using PriroRel.OSD;
using PriroRel.PopupDialogs;
using JalneRia;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UIC;
using UIC.Actions;
using UIC.AppWindows;
using UIC.Helpers;
using UIC.Managers;
using UIC.PlatformDepended;
using static UIC.PlatformDepended.API;
using Xamarin.Forms;
using Timer = System.Timers.Timer;

namespace PriroRel.VideoPanels.Equalizer
{
    /// <summary>
    /// Панель эквалайзера, используется на экранах видео и радио.
    /// </summary>
    class EqualizerPanel : IEqualizerIternalApi
    {
        /// <summary>
        /// Timer interval in milliseconds while a spectrum view is shown, so its values refresh
        /// often; TIMER_WITHOUT_STECTRUM (300) is used otherwise, including at creation.
        /// </summary>
        private const int TIMER_WITH_STECTRUM = 50;
        private const int TIMER_WITHOUT_STECTRUM = 300;

        /// <summary>
        /// OsdVideo puts spectrum and bands side by side in columns 0 and 1 (1:2 star widths). Both
        /// radio modes stack the spectrum in row 0 and the bands in row 1, with heights set by
        /// UpdateRowsHeight, and keep band visibility in Options.bShowRadioEqualizer.
        /// </summary>
        public enum EEqLayoutMode
        {
            OsdVideo,
            PortretRadio,
            LandscapeRadio,
        }

        Grid _RootLayout = new DefaultFrameworkGrid("EqualizerPanel");

        EEqLayoutMode _EqLayoutMode;
        SpectrumView _SpectrumView;
        StackLayout _EqualizerButtonsLayout = new StackLayout();
        EqualizerBandsPanel _EqualizerBandsPanel;
        CaptionLabel _EqualizerModeText = new CaptionLabel();
        ImageButtonView _EqualizarButton;
        ImageButtonView _TimeshiftSwitcherImageButton;
        ImageButtonView _SpectrumButton;
        Timer _Timer;
        /// <summary>
        /// Fraction of screen height that the portrait rows may share in UpdateRowsHeight; 0 or
        /// less falls back to 0.7.
        /// </summary>
        double _EqMaxHeightKoof = 0;
        /// <summary>
        /// Stays true until the first Playing status or any EnableEqBands call; while it is set, a
        /// Playing status event shows the bands once.
        /// </summary>
        bool _WaitState = true;
        /// <summary>
        /// Set by OnDestroy and checked inside queued UI callbacks, which may run after
        /// destruction.
        /// </summary>
        bool _bIsDestroyd;
        public AppWindow OwnerAppWindow;
        /// <summary>
        /// Whether an equalizer was available at the last check. CreateView4 seeds it with the
        /// opposite of the first result, so the first UpdateAllIfNeed always runs a full update.
        /// </summary>
        bool _LastTimeAllAPI = false;
        /// <summary>
        /// Last inputs seen by UpdateSpectrumViewState and UpdateButtons, so those methods act only
        /// on change.
        /// </summary>
        bool _bLastSpectrumPossible = false;
        bool _LastButtonsSpectrumPossible = false;
        bool _LastButtonsIsPossible = false;
        bool _LastEngineUsed = false;
        /// <summary>
        /// Localized user-preset name, loaded on first band change and reused afterwards.
        /// </summary>
        string _Eq_UserPreset = null;

        /// <summary>
        /// Makes the first SetEqState call apply both image and text even when they equal the
        /// cached defaults (null name, false enabled).
        /// </summary>
        bool _SetEqStateNotInited = true;
        string _SetEqState_Name;
        bool _SetEqState_Enabled;

        public EqualizerPanel(UIC.AppWindows.AppWindow w, EEqLayoutMode lm)
        {
            OwnerAppWindow = w;
            _EqLayoutMode = lm;
        }

        /// <summary>
        /// Builds the grid and returns it; it must run before the timer, events and methods that
        /// touch rows or buttons. The button row exists only when the video panel mode is Video, so
        /// in other modes the button fields stay null and UpdateButtons returns early.
        /// </summary>
        public View CreateView4(double maxHeightKoof)
        {
            _RootLayout.HorizontalOptions = LayoutOptions.FillAndExpand;

            if (GlobalCPC.IsAnyWindowsCpcPlatform)
            {
                _RootLayout.GestureRecognizers.Add(new TapGestureRecognizer { Command = null });
            }

            bool bOnlyVideoPanel = OwnerAppWindow.VideoPanelManager.VideoPanelMode == EVideoPanelMode.Video;

            _EqMaxHeightKoof = maxHeightKoof;

            // OSD layout: spectrum in column 0, bands in column 1, and two Auto rows, the second
            // one for the buttons.
            if (_EqLayoutMode == EEqLayoutMode.OsdVideo)
            {
                _RootLayout.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                _RootLayout.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(2, GridUnitType.Star) });

                _RootLayout.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                _RootLayout.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            }
            else
            {
                // Radio layout: rows 0 and 1 start collapsed for spectrum and bands, and
                // UpdateRowsHeight opens them as those views appear. A third Auto row is added
                // only when the button row will exist, because the buttons are placed in row 2.
                _RootLayout.RowDefinitions.Add(new RowDefinition { Height = 0 });
                _RootLayout.RowDefinitions.Add(new RowDefinition { Height = 0 });

                if (bOnlyVideoPanel)
                {
                    _RootLayout.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                }
            }

            _RootLayout.ColumnSpacing = Dimentions.LeftRightBorder;
            _RootLayout.RowSpacing = bOnlyVideoPanel ? 0 : Dimentions.LabelLeft;

            if (bOnlyVideoPanel)
            {
                _EqualizerButtonsLayout.Orientation = StackOrientation.Horizontal;
                _EqualizerButtonsLayout.VerticalOptions = LayoutOptions.Center;
                _EqualizerButtonsLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
                _EqualizerButtonsLayout.Margin = new Thickness(0, Dimentions.LeftRightBorder, 0, 0);

                _EqualizarButton = new ImageButtonView(true) { Margin = new Thickness(0, Dimentions.ToolBarButtonDiv, Dimentions.ToolBarButtonDiv, Dimentions.ToolBarButtonDiv) };
                _EqualizarButton.HeightRequest = _EqualizarButton.WidthRequest = Dimentions.Font_ExtraLarge;
                _EqualizarButton.Source = UIImagesManager.MyImageFromResource("equalizer");
                // Same as the bands toggle in ShowEqualizer(true).
                _EqualizarButton._FormsMyControlHelper.Click += () => { ShowEqualizer(true); };
                // Buttons start hidden; UpdateButtons shows them once availability is known.
                _EqualizarButton.IsVisible = false;
                _EqualizerButtonsLayout.Children.Add(_EqualizarButton);

                _EqualizerModeText.VerticalOptions = LayoutOptions.Center;
                // Display formats ordered below Iphone6p in EDisplayFormat get a smaller label
                // font.
                if (DisplayState.DisplayFormat2 < EDisplayFormat.Iphone6p)
                {
                    _EqualizerModeText.FontSize = Dimentions.Font_Medium;
                }
                _EqualizerModeText.HorizontalOptions = LayoutOptions.FillAndExpand;
                _EqualizerModeText.Margin = new Thickness(Dimentions.VerticalDivForElements);
                _EqualizerModeText.MaxLines = 1;
                _EqualizerModeText._FormsMyControlHelper.IsPressEffect = true;
                _EqualizerModeText.VerticalOptions = LayoutOptions.Center;

                // Tapping the preset label opens the preset menu; keys pressed on it move focus
                // between the buttons and the bands.
                _EqualizerModeText._FormsMyControlHelper.Click += EqualizerPresset_Click;
                _EqualizerModeText._FormsMyControlHelper.MyKeyPress += EqualizerModeTextKeyPress;

                _EqualizerButtonsLayout.Children.Add(_EqualizerModeText);

                _TimeshiftSwitcherImageButton = new ImageButtonView(true) { Margin = new Thickness(Dimentions.ToolBarButtonDiv) };
                _TimeshiftSwitcherImageButton.Source = UIImagesManager.MyImageFromResource("toolbar_now");
                _TimeshiftSwitcherImageButton.HeightRequest = _TimeshiftSwitcherImageButton.WidthRequest = Dimentions.Font_ExtraLarge;
                _TimeshiftSwitcherImageButton._FormsMyControlHelper.Click += ChannelInfoTimeShiftModel.ToggleTimeshiftVisible;
                _TimeshiftSwitcherImageButton.IsVisible = false;
                _TimeshiftSwitcherImageButton._FormsMyControlHelper.MyKeyPress += TimeshiftImage_KeyPress;

                _EqualizerButtonsLayout.Children.Add(_TimeshiftSwitcherImageButton);

                _SpectrumButton = new ImageButtonView(true) { Margin = new Thickness(Dimentions.ToolBarButtonDiv) };
                _SpectrumButton.Source = UIImagesManager.MyImageFromResource("equalizer_spectrum");
                _SpectrumButton.HeightRequest = _SpectrumButton.WidthRequest = Dimentions.Font_ExtraLarge;
                _SpectrumButton._FormsMyControlHelper.Click += ToggleSpectr;
                _SpectrumButton.IsVisible = false;
                _SpectrumButton._FormsMyControlHelper.MyKeyPress += SpectrumImage_KeyPress;

                _EqualizerButtonsLayout.Children.Add(_SpectrumButton);


                // In OSD mode the buttons span both columns of row 1; in radio modes they sit in
                // row 2, below spectrum and bands.
                if (_EqLayoutMode == EEqLayoutMode.OsdVideo)
                {
                    _RootLayout.GridAdd(_EqualizerButtonsLayout, 0, 1);
                    Grid.SetColumnSpan(_EqualizerButtonsLayout, 2);
                }
                else
                {
                    _RootLayout.GridAdd(_EqualizerButtonsLayout, 0, 2);
                }
            }

            // Spectrum and bands are created later by EnableSpectrumView and EnableEqBands, which
            // test these fields for null to know whether their views are shown.
            _EqualizerBandsPanel = null;
            _SpectrumView = null;

            // The timer is created once and reused if CreateView4 runs again; its Elapsed handler
            // is OnTimer.
            if (_Timer == null)
            {
                _Timer = new Timer();
                _Timer.Interval = TIMER_WITHOUT_STECTRUM;
                _Timer.Elapsed += OnTimer;
            }

            bool bIsSpectrumPossible;
            IEqualizerImplementation eq = Main.GetEqualizer(true, out bIsSpectrumPossible);
            // Example: with an equalizer present this sets false, then api != null is true inside
            // UpdateAllIfNeed, so buttons, text and spectrum get their first update.
            _LastTimeAllAPI = eq == null;

            UpdateAllIfNeed(eq, bIsSpectrumPossible);

            // The label joins keyboard focus navigation only when InputTypeManager.bRcPressent is
            // set.
            if (InputTypeManager.bRcPressent)
            {
                _EqualizerModeText._FormsMyControlHelper.IsFocusable = true;
                _EqualizerModeText._FormsMyControlHelper.IsFocusEffect = true;
            }



            // Ticks begin only after the initial update above.
            if (_Timer != null)
            {
                _Timer.Start();
            }

            // Removed again in OnDestroy.
            GraphStatus.OnPlaybackStatusChanged += GraphStatus_OnPlaybackStatusChanged;

            return _RootLayout;
        }

        /// <summary>
        /// Passes touch actions to the window's drag-move handler and returns false, leaving the
        /// event unconsumed.
        /// </summary>
        bool MyTouchEventProc(float x, float y, EMyTouchAction act)
        {
            OwnerAppWindow.PlatformDependedWindowApi.IAppMainWindow_DragMove_Action(act, this);

            return false;
        }

        /// <summary>
        /// Adds a border with extra top space only while a spectrum or bands panel is shown, so an
        /// empty panel has no padding; ToggleSpectr and ShowEqualizer call this after each change.
        /// </summary>
        private void UpdatePadding()
        {
            if (_SpectrumView != null || _EqualizerBandsPanel != null)
            {
                _RootLayout.Padding = new Thickness(Dimentions.LeftRightBorder, Dimentions.LeftRightBorder + Dimentions.VerticalGroupsDiv, Dimentions.LeftRightBorder, Dimentions.LeftRightBorder);
            }
            else
            {
                _RootLayout.Padding = default(Thickness);
            }
        }


        /// <summary>
        /// Radio modes follow the stored Options.bShowRadioEqualizer, while OSD always wants bands.
        /// </summary>
        bool IsNeedEqBand()
        {
            if (_EqLayoutMode == EEqLayoutMode.LandscapeRadio || _EqLayoutMode == EEqLayoutMode.PortretRadio)
                return Options.bShowRadioEqualizer;

            return _EqLayoutMode == EEqLayoutMode.OsdVideo;
        }

        /// <summary>
        /// Reacts only to a Playing status while _WaitState is set, and clears it first so later
        /// events don't repeat the work. This matters when no equalizer existed at AfterCreate,
        /// because ShowEqualizer then did nothing and _WaitState stayed true. The work is posted to
        /// the UI thread, where destruction is checked again, and exceptions there are swallowed.
        /// </summary>
        private void GraphStatus_OnPlaybackStatusChanged(ENetworkConnectionStatus status)
        {
            if (status == ENetworkConnectionStatus.Playing && !_bIsDestroyd && _WaitState)
            {
                _WaitState = false;
                Sync.UIRunAsync(() =>
                {
                    try
                    {
                        if (!_bIsDestroyd)
                        {
                            EnableEqBands(IsNeedEqBand(), false);
                        }
                    }
                    catch
                    {
                    }
                });
            }
        }

        /// <summary>
        /// Call after CreateView4. It applies the stored band visibility without toggling, then on
        /// TV formats puts focus on the preset label. Both branches end there, because
        /// IEqualizerIternalApi_FocusFromBands focuses _EqualizerModeText too.
        /// </summary>
        public void AfterCreate()
        {
            ShowEqualizer(false);

            if (DisplayState.DisplayFormat2 == EDisplayFormat.Tv ||
                DisplayState.DisplayFormat2 == EDisplayFormat.TV_16_9)
            {
                if (_EqualizerBandsPanel != null)
                {
                    IEqualizerIternalApi_FocusFromBands(false);
                }
                else
                {
                    ((FtvAppWindows.AppWindowForms)OwnerAppWindow).FocusManager.DoRequestFocus(_EqualizerModeText);
                }
            }
        }


        /// <summary>
        /// Вызавается в таймере, каждый раз когда меняются движки-эквалайзеры
        /// </summary>
        /// <returns></returns>
        bool UpdateAllIfNeed(IEqualizerImplementation api, bool isPossible)
        {
            // Acts only when availability flips between null and non-null. Example: api goes from
            // present to null, so the button row hides, the preset text stays as it was
            // (UpdateEqImageAndPresetText ignores null) and the spectrum is removed. Returns true
            // so OnTimer skips its per-tick refresh for that tick.
            if (_LastTimeAllAPI != (api != null))
            {
                _LastTimeAllAPI = api != null;

                UpdateButtons(api, isPossible);
                UpdateEqImageAndPresetText(api);
                UpdateSpectrumViewState(api);

                return true;
            }

            return false;
        }


        /// <summary>
        /// Right from the timeshift button moves focus to the spectrum button if it is shown, else
        /// into the bands. The key is marked handled on both press and release, even when neither
        /// target exists, but acts only on key-down.
        /// </summary>
        private void TimeshiftImage_KeyPress(object sender, UICKeyEventArgs args, ref bool handled)
        {
            if (args.UpdatedKey == MyKeycode.DPAD_RIGHT)
            {
                if (_SpectrumButton != null && _SpectrumButton.IsVisible)
                {
                    if (args.bIsDown)
                    {
                        ((FtvAppWindows.AppWindowForms)OwnerAppWindow).FocusManager.DoRequestFocus(_SpectrumButton);
                    }
                }
                else if (_EqualizerBandsPanel != null)
                {
                    if (args.bIsDown)
                    {
                        _EqualizerBandsPanel.DoRightKey();
                    }
                }

                handled = true;
            }
        }

        /// <summary>
        /// Right from the spectrum button enters the bands. With no bands and Options.bCyclicMoving
        /// set, it moves to the next panel instead; otherwise the key stays unhandled.
        /// </summary>
        private void SpectrumImage_KeyPress(object sender, UICKeyEventArgs args, ref bool handled)
        {
            if (args.UpdatedKey == MyKeycode.DPAD_RIGHT)
            {
                if (_EqualizerBandsPanel != null)
                {
                    if (args.bIsDown)
                    {
                        UiSounds.PlayRight();
                        _EqualizerBandsPanel.DoRightKey();
                    }

                    handled = true;
                }
                else if (Options.bCyclicMoving)
                {
                    if (args.bIsDown)
                    {
                        UiSounds.PlayRight();
                        OwnerAppWindow.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.GoOnePanelForvard);
                    }

                    handled = true;
                }
            }
        }

        /// <summary>
        /// Does nothing without an equalizer or a preset list. Menu indices match Presets indices
        /// because names are added in list order, so the callback can pick Presets[index].ID.
        /// </summary>
        void EqualizerPresset_Click()
        {
            bool isPossible;
            IEqualizerImplementation eq = Main.GetEqualizer(false, out isPossible);
            if (eq == null)
                return;

            short curPreset;

            List<CommonEqPreset> Presets = eq.GetPressets(out curPreset);

            if (Presets == null)
                return;

            // Stays -1 when no preset ID equals the engine's current preset, so nothing is
            // preselected.
            int defIndex = -1;
            List<string> _MenuItems = new List<string>();
            foreach (CommonEqPreset p in Presets)
            {
                if (p.ID == curPreset)
                    defIndex = _MenuItems.Count;

                _MenuItems.Add(p.Name);
            }

            var dlg1 = new PopupCustomListMenu(OwnerAppWindow);

            dlg1.Show(_MenuItems, defIndex, Loc.g.GetString("Eq_Presets"), "Eq_Presets", (index) =>
            {
                IEqualizerIternalApi_Select(Presets[index].ID);
            }, false);
        }

        /// <summary>
        /// Keys on the preset label: Left goes to the equalizer button, Up to the first band, Right
        /// to the timeshift button, else the spectrum button, else into the bands, and Back closes
        /// like OK in a band. Each branch sets handled on press and release but acts only on
        /// key-down.
        /// </summary>
        void EqualizerModeTextKeyPress(object sender, UICKeyEventArgs args, ref bool handled)
        {
            MyKeycode keyCode = args.UpdatedKey;

            if (keyCode == MyKeycode.DPAD_LEFT)
            {
                if (_EqualizarButton != null && _EqualizarButton.IsVisible)
                {
                    if (args.bIsDown)
                    {
                        UiSounds.PlayLeft();
                        ((FtvAppWindows.AppWindowForms)OwnerAppWindow).FocusManager.DoRequestFocus(_EqualizarButton);
                    }

                    handled = true;
                }
            }
            else if (keyCode == MyKeycode.DPAD_UP)
            {
                if (_EqualizerBandsPanel != null)
                {
                    if (args.bIsDown)
                    {
                        UiSounds.PlayUp();
                        _EqualizerBandsPanel.FocusOnFirstBand();
                    }

                    handled = true;
                }
            }
            else if (keyCode == MyKeycode.DPAD_RIGHT)
            {
                // The timeshift button takes precedence; the spectrum button is used when it is
                // null or hidden.
                ImageButtonView target = _TimeshiftSwitcherImageButton;
                if (target == null || !target.IsVisible)
                {
                    target = _SpectrumButton;
                }

                if (target != null && target.IsVisible)
                {
                    if (args.bIsDown)
                    {
                        ((FtvAppWindows.AppWindowForms)OwnerAppWindow).FocusManager.DoRequestFocus(target);
                    }

                    handled = true;
                }
                else if (_EqualizerBandsPanel != null)
                {
                    if (args.bIsDown)
                    {
                        UiSounds.PlayRight();
                        _EqualizerBandsPanel.DoRightKey();
                    }

                    handled = true;
                }
            }
            else if (keyCode == MyKeycode.BACK)
            {
                if (args.bIsDown)
                {
                    UiSounds.PlayClick();
                    IEqualizerIternalApi_OnOkInBand();
                }

                handled = true;
            }
        }

        /// <summary>
        /// Adds or removes the spectrum view, doing nothing if the view already matches en. Adding
        /// switches the timer to 50 ms and enables the engine spectrum only when
        /// EnginesCreator.IsProgEngineLoaded() is true. Removing always disables the engine
        /// spectrum and restores 300 ms. The Options flags are written by callers, not here.
        /// </summary>
        private void EnableSpectrumView(bool en)
        {
            if (en == (_SpectrumView != null))
                return;

            if (_SpectrumView == null)
            {
                _SpectrumView = new SpectrumView();

                _SpectrumView.HorizontalOptions = LayoutOptions.FillAndExpand;
                _SpectrumView.VerticalOptions = LayoutOptions.FillAndExpand;

                if (_EqLayoutMode == EEqLayoutMode.OsdVideo)
                {
                    _RootLayout.GridAdd(_SpectrumView, 0, 0);
                }
                else
                {
                    // Same cell as OSD (column 0, row 0), but radio rows start at height 0, so
                    // they are resized at once.
                    _RootLayout.GridAdd(_SpectrumView, 0, 0);

                    UpdateRowsHeight();
                }

                if (_Timer != null)
                    _Timer.Interval = TIMER_WITH_STECTRUM;


                if (EnginesCreator.IsProgEngineLoaded())
                    Graph.ApSpecterEnable(true);
            }
            else
            {
                DisableSpectrInEngine();

                _RootLayout.Children.Remove(_SpectrumView);
                _SpectrumView = null;

                UpdateRowsHeight();

                if (_Timer != null)
                    _Timer.Interval = TIMER_WITHOUT_STECTRUM;
            }
        }

        /// <summary>
        /// Shows or hides the bands panel and clears _WaitState in every case, even when nothing
        /// changes. In radio modes the new state is written to Options.bShowRadioEqualizer. A new
        /// panel is placed in the grid before Init receives this object; removal calls the panel's
        /// OnDestroy before detaching it.
        /// </summary>
        private void EnableEqBands(bool en, bool save)
        {
            _WaitState = false;

            if (en == (_EqualizerBandsPanel != null))
                return;

            if (_EqLayoutMode != EEqLayoutMode.OsdVideo)
                Options.bShowRadioEqualizer = en;

            if (en)
            {
                _EqualizerBandsPanel = new EqualizerBandsPanel(OwnerAppWindow);
                _EqualizerBandsPanel.VerticalOptions = LayoutOptions.FillAndExpand;

                if (_EqLayoutMode == EEqLayoutMode.OsdVideo)
                {
                    _RootLayout.GridAdd(_EqualizerBandsPanel, 1, 0);
                }
                else
                {
                    _RootLayout.GridAdd(_EqualizerBandsPanel, 0, 1);

                    UpdateRowsHeight();
                }

                _EqualizerBandsPanel.Init(this);
            }
            else
            {
                if (_EqualizerBandsPanel != null)
                {
                    _EqualizerBandsPanel.OnDestroy();
                }

                _RootLayout.Children.Remove(_EqualizerBandsPanel);
                _EqualizerBandsPanel = null;

                UpdateRowsHeight();
            }

        }

        /// <summary>
        /// Sizes row 0 (spectrum) and row 1 (bands). In portrait, each shown view gets min(300 / c,
        /// screen height × koof / c), with koof defaulting to 0.7. Example: both shown, koof 0, 800
        /// dip screen gives min(150, 280) = 150 each; bands only on a 400 dip screen gives min(300,
        /// 280) = 280. In landscape, each shown row takes Star and hidden rows take 0.
        /// </summary>
        private void UpdateRowsHeight()
        {
            int c = 0;
            if (_SpectrumView != null)
                c++;
            if (_EqualizerBandsPanel != null)
                c++;

            if (OwnerAppWindow.DisplayState.IsPortrait)
            {
                if (c > 0)
                {
                    double i = Math.Min(300/*spectrum height idp*/ /c, OwnerAppWindow.DisplayState.ScreenHeightDip * (_EqMaxHeightKoof > 0 ? _EqMaxHeightKoof : 0.7) / c);

                    _RootLayout.RowDefinitions[0].Height = _SpectrumView != null ? i : 0;
                    _RootLayout.RowDefinitions[1].Height = _EqualizerBandsPanel != null ? i : 0;
                }
                else
                {
                    _RootLayout.RowDefinitions[0].Height = 0;
                    _RootLayout.RowDefinitions[1].Height = 0;
                }
            }
            else
            {
                _RootLayout.RowDefinitions[0].Height = _SpectrumView != null ? GridLength.Star : new GridLength(0);
                _RootLayout.RowDefinitions[1].Height = _EqualizerBandsPanel != null ? GridLength.Star : new GridLength(0);
            }
        }

        /// <summary>
        /// Flips spectrum visibility for the current layout mode, writing the new state to that
        /// mode's Options flag before applying it, so each mode keeps its own choice.
        /// </summary>
        public void ToggleSpectr()
        {
            switch (_EqLayoutMode)
            {
                case EEqLayoutMode.OsdVideo:
                    {
                        Options.bTvSpectrumVisible = _SpectrumView == null;
                        EnableSpectrumView(Options.bTvSpectrumVisible);
                    }
                    break;
                case EEqLayoutMode.LandscapeRadio:
                    {
                        Options.bRadioLendscapeSpectrumVisible = _SpectrumView == null;
                        EnableSpectrumView(Options.bRadioLendscapeSpectrumVisible);
                    }
                    break;
                case EEqLayoutMode.PortretRadio:
                    {
                        Options.bRadioPortretSpectrumVisible = _SpectrumView == null;
                        EnableSpectrumView(Options.bRadioPortretSpectrumVisible);
                    }
                    break;
            }

            UpdatePadding();
        }


        /// <summary>
        /// Runs only when availability differs from the last call; the mode's stored flag ANDed
        /// with availability then decides the spectrum. A spectrum removed for lack of an equalizer
        /// therefore returns when one reappears, as long as the flag is still set.
        /// </summary>
        void UpdateSpectrumViewState(IEqualizerImplementation api)
        {
            bool isPossible = api != null;
            if (isPossible != _bLastSpectrumPossible)
            {
                _bLastSpectrumPossible = isPossible;

                switch (_EqLayoutMode)
                {
                    case EEqLayoutMode.OsdVideo:
                        EnableSpectrumView(Options.bTvSpectrumVisible & isPossible);
                        break;
                    case EEqLayoutMode.LandscapeRadio:
                        EnableSpectrumView(Options.bRadioLendscapeSpectrumVisible & isPossible);
                        break;
                    case EEqLayoutMode.PortretRadio:
                        EnableSpectrumView(Options.bRadioPortretSpectrumVisible & isPossible);
                        break;
                }
            }
        }

        /// <summary>
        /// Returns at once when the button row was not built. Otherwise it acts only when
        /// availability, isPossibleNow or HybridTV engine use changed. The whole row hides without
        /// an equalizer and dims to 0.5 opacity when isPossibleNow is false. The spectrum button
        /// shows only with the HybridTV engine, and the timeshift button only in radio modes with
        /// pause possible, IsFileOld false and timeshift enabled.
        /// </summary>
        void UpdateButtons(IEqualizerImplementation api, bool isPossibleNow)
        {
            bool isPossible = (api != null);
            bool bEngineUsed = EnginesSettings.UsedEngine == EnginesSettings.EEngine.HybridTV;

            if (_SpectrumButton == null)
                return;

            if (_LastButtonsSpectrumPossible != isPossible ||
                isPossibleNow != _LastButtonsIsPossible ||
                _LastEngineUsed != bEngineUsed)
            {
                _LastButtonsSpectrumPossible = isPossible;
                _LastButtonsIsPossible = isPossibleNow;
                _LastEngineUsed = bEngineUsed;

                if (_EqualizerButtonsLayout != null)
                {
                    _EqualizerButtonsLayout.IsVisible = isPossible;
                    _EqualizerButtonsLayout.Opacity = isPossibleNow ? 1 : 0.5;
                }

                if (bEngineUsed)
                {
                    _SpectrumButton.IsVisible = isPossible;
                    _SpectrumButton.Opacity = isPossibleNow ? 1 : 0.5;
                }
                else
                {
                    _SpectrumButton.IsVisible = false;
                }

                if (_EqualizarButton != null)
                {
                    // Main.IsEqualizerPossible is re-read only when one of the three tracked
                    // values changes.
                    _EqualizarButton.IsVisible = Main.IsEqualizerPossible;
                }

                if (_TimeshiftSwitcherImageButton != null)
                {
                    if (HybridTimeShift._m.IsPausePossible
                    && _EqLayoutMode != EEqLayoutMode.OsdVideo
                    && !HybridTimeShift._m.IsFileOld)
                    {
                        _TimeshiftSwitcherImageButton.IsVisible = (isPossible && EnginesSettings.TimeShift.IsTimeshiftEnabled);
                        _TimeshiftSwitcherImageButton.Opacity = isPossibleNow ? 1 : 0.5;
                    }
                    else
                    {
                        _TimeshiftSwitcherImageButton.IsVisible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing without an equalizer. With taggle false it applies the stored state: OSD
        /// always shows bands and radio follows Options.bShowRadioEqualizer. With taggle true, OSD
        /// flips the current bands and radio flips the stored option. When bands end up enabled and
        /// InputTypeManager.bRcPressent is set, focus goes to the first band.
        /// </summary>
        public void ShowEqualizer(bool taggle)
        {
            bool isPossible;
            IEqualizerImplementation eq = Main.GetEqualizer(false, out isPossible);
            if (eq != null)
            {
                bool enable = false;

                switch (_EqLayoutMode)
                {
                    case EEqLayoutMode.OsdVideo:
                        if (taggle)
                            enable = _EqualizerBandsPanel == null;
                        else
                            enable = true;

                        break;
                    case EEqLayoutMode.LandscapeRadio:
                    case EEqLayoutMode.PortretRadio:
                        if (taggle)
                            Options.bShowRadioEqualizer = !Options.bShowRadioEqualizer;

                        enable = Options.bShowRadioEqualizer;
                        break;
                }

                EnableEqBands(enable, false);

                if (enable)
                {
                    if (_EqualizerBandsPanel != null && InputTypeManager.bRcPressent)
                    {
                        _EqualizerBandsPanel.FocusOnFirstBand();
                    }
                }

                UpdatePadding();
            }
        }

        /// <summary>
        /// Called on spectrum removal and on destruction, whether or not the engine spectrum was
        /// enabled.
        /// </summary>
        public void DisableSpectrInEngine()
        {
            Graph.ApSpecterEnable(false);
        }

        /// <summary>
        /// Sets the destroyed flag first, so UI callbacks already queued by the timer or playback
        /// event return without work. It then unhooks the event, stops and disposes the timer,
        /// disables the engine spectrum and destroys the bands panel; the views stay in the grid.
        /// </summary>
        public void OnDestroy()
        {
            _bIsDestroyd = true;

            GraphStatus.OnPlaybackStatusChanged -= GraphStatus_OnPlaybackStatusChanged;

            if (_Timer != null)
            {
                _Timer.Stop();
                _Timer.Dispose();
                _Timer = null;
            }

            DisableSpectrInEngine();

            if (_EqualizerBandsPanel != null)
            {
                _EqualizerBandsPanel.OnDestroy();
            }
        }

        /// <summary>
        /// Posts the tick's work to the UI thread. When availability flipped, UpdateAllIfNeed has
        /// already done the full update. Otherwise a shown spectrum pulls new values, and the
        /// buttons are rechecked with the current spectrum possibility.
        /// </summary>
        internal void OnTimer(object source, EventArgs e)
        {
            Sync.UIRunAsync(() =>
            {
                if (!_bIsDestroyd)
                {
                    bool bIsSpectrumPossible;
                    IEqualizerImplementation api = Main.GetEqualizer(true, out bIsSpectrumPossible);

                    if (!UpdateAllIfNeed(api, bIsSpectrumPossible))
                    {
                        if (_SpectrumView != null)
                        {
                            _SpectrumView.UpdateValuesAndCheck();

                            UpdateButtons(api, bIsSpectrumPossible);
                        }
                        else
                        {
                            UpdateButtons(api, bIsSpectrumPossible);
                        }


                    }
                }
            });
        }

        /// <summary>
        /// Used by the preset menu to apply a chosen preset. The ID goes to Options.EqualizerPreset
        /// even with no equalizer, then to the engine. Bands are shown if wanted and the preset
        /// isn't the "none" state, and an existing bands panel reloads its values.
        /// </summary>
        public void IEqualizerIternalApi_Select(short id)
        {
            if (_bIsDestroyd)
                return;

            Options.EqualizerPreset = id;

            bool isPossible;
            IEqualizerImplementation eq = Main.GetEqualizer(false, out isPossible);
            if (eq != null)
                eq.SetPreset(id);

            UpdateEqImageAndPresetText(eq);

            if (eq != null && !eq.IsEqualizerNone())
                EnableEqBands(IsNeedEqBand(), false);

            if (_EqualizerBandsPanel != null)
                _EqualizerBandsPanel.UpdateValues(this);
        }

        /// <summary>
        /// Gets the current preset name from the engine, passing the localized user-preset string
        /// as an argument, and shows it. The button image reflects whether the equalizer is other
        /// than none.
        /// </summary>
        void UpdateEqImageAndPresetText(IEqualizerImplementation eq)
        {
            if (eq == null)
                return;

            string n = "";
            short preset;
            n = eq.GetCurrentPreset(out preset, Loc.g.GetString("Eq_UserPreset"));
            SetEqState(n, !eq.IsEqualizerNone());
        }

        /// <summary>
        /// In OSD mode this closes the OSD and returns true. In radio modes it closes the bands
        /// first, or else the spectrum, and returns whether anything was closed, so repeated
        /// presses close one view at a time.
        /// </summary>
        public bool IEqualizerIternalApi_OnOkInBand()
        {
            if (_EqLayoutMode == EEqLayoutMode.OsdVideo)
            {
                if (OwnerAppWindow.OSD != null)
                    OwnerAppWindow.OSD.IOSDPanelOwner_Close();

                return true;
            }
            else
            {
                bool ret = _EqualizerBandsPanel != null;

                if (ret)
                    EnableEqBands(false, true);
                else
                {
                    ret = _SpectrumView != null;
                    if (ret)
                        EnableSpectrumView(false);
                }

                return ret;
            }
        }

        /// <summary>
        /// Call only while a bands panel exists, since _EqualizerBandsPanel is used without a null
        /// check. After a band moves, its user values are saved and the label switches to the
        /// user-preset name.
        /// </summary>
        public void IEqualizerIternalApi_OnBandValueChange(short index)
        {
            _EqualizerBandsPanel.SaveUserValues();

            if (_Eq_UserPreset == null)
                _Eq_UserPreset = Loc.g.GetString("Eq_UserPreset");

            SetEqState(_Eq_UserPreset, true);
        }

        /// <summary>
        /// Forwards a band value to the engine; does nothing when no equalizer is available.
        /// </summary>
        public void IEqualizerIternalApi_SetEqualizervalue(short index, short value)
        {
            bool isPossible;
            IEqualizerImplementation eq = Main.GetEqualizer(false, out isPossible);

            if (eq != null)
                eq.SetBand(index, value);
        }

        /// <summary>
        /// Focus leaving the bands always lands on the preset label.
        /// </summary>
        public void IEqualizerIternalApi_FocusFromBands(bool isLast)
        {
            ((FtvAppWindows.AppWindowForms)OwnerAppWindow).FocusManager.DoRequestFocus(_EqualizerModeText);
        }

        /// <summary>
        /// Updates the button image and the label text each only when its value changes, except on
        /// the first call, which applies both. Example: SetEqState("X", true) followed by
        /// SetEqState("X", false) changes only the image.
        /// </summary>
        void SetEqState(string presetName, bool enabled)
        {
            if (enabled != _SetEqState_Enabled || _SetEqStateNotInited)
            {
                _SetEqState_Enabled = enabled;

                if (_EqualizarButton != null)
                {
                    _EqualizarButton.Source = UIImagesManager.MyImageFromResource(enabled ? "equalizer" : "equalizer_off");
                }
            }

            if (presetName != _SetEqState_Name || _SetEqStateNotInited)
            {
                _SetEqState_Name = presetName;

                _EqualizerModeText.Text = presetName;
            }

            _SetEqStateNotInited = false;
        }

    }
}
