/*
 * Builds the channel info overlay's controls and places them into the zones of a
 * ChannelInfoZonesLayout. It then exposes small setters that the channel info model calls to
 * change texts, colors, line limits and visibility. The constructor fills the EPG caption zone, a
 * three-row grid in the left bottom zone, the timeshift panel zone and the right panel zone. The
 * traffic chart is built later, only when first asked to be visible. Init must be called with the
 * owning model after construction to connect the record size tap.
 */
using PriroRel.MyViews;
using System.Text;
using Xamarin.Forms;
using CPC.Loc;
using CPC.Engines;
using UIC;
using UIC.Helpers;
using JalneRia;
using UIC.AppWindows;
using UIC.OSD.ChannelInfo;
using UIC.OSD;
using static UIC.PlatformDepended.API;
using UIC.PopupDialogs;

namespace PriroRel.OSD.ChannelInfo
{
    class ChannelInfoViews : IUICChannelInfoView
    {
        ChannelInfoZonesLayout _Zones;
        public ChannelInfoZonesLayout Zones { get { return _Zones; } }

        /// <summary>
        /// Not created here: the constructor points it at the zone's own top caption label, so
        /// setting its text changes the label already in the layout.
        /// </summary>
        public CaptionLabel _ChannelCaptionText;
        /// <summary>
        /// Horizontal row holding the format or error text and the transponder text; the traffic
        /// chart is inserted into it later.
        /// </summary>
        public NativeStackLayout _ChFormatTextAndChartLayout = new NativeStackLayout() { Orientation = StackOrientation.Horizontal };
        public DescriptionLabel _ChFormatOrErrorText = new DescriptionLabel();
        public DescriptionLabel _TransponderText = new DescriptionLabel();
        public DescriptionLabel _NetworkStateOrHintText = new DescriptionLabel();
        public CaptionLabel _CurrentEpgCaption = new CaptionLabel();

        /// <summary>
        /// Holds the progress bar and the remaining-time text side by side; the model attaches a
        /// tap to it that opens timeshift.
        /// </summary>
        public Grid _EpgDurationFrame = new DefaultFrameworkGrid("duration");
        public MyProgressBar _CurrentEpgProgressBar = new MyProgressBar();
        public DescriptionLabel _CurrentEpgDescription = new DescriptionLabel();
        public DescriptionLabel _EpgDurationLeftTextView = new DescriptionLabel();

        public CaptionLabel _NextEpgCaption = new CaptionLabel();
        public CaptionLabel _NextAfterNextEpgCaption = new CaptionLabel();

        public ImageButtonView _RecordImage;
        public DescriptionLabel _RecordFileNameText = new DescriptionLabel();
        public DescriptionLabel _RecordSizeText = new DescriptionLabel();
        public StackLayout _RecordInfoLayout = new StackLayout();

        /// <summary>
        /// Two-column grid pairing the hint or network state text with the Try again button.
        /// </summary>
        public Grid _NetworkStateOrHintTextAndTryButtonLayout = new DefaultFrameworkGrid("ns");
        public TextButtonView _TryAgainButton = new TextButtonView();
        
        /// <summary>
        /// Created lazily by AddTrafficChartViewToLayout and null until the chart is first
        /// requested visible.
        /// </summary>
        TrafficGraphView _TrafficGraphView;

        public AppWindow OwnerAppWindow;

        /// <summary>
        /// Shared line break mode for the current caption, current description and both next-event
        /// labels.
        /// </summary>
        const LineBreakMode OsLineBreakMode = LineBreakMode.WordWrap;

        public ChannelInfoViews(AppWindow o, ChannelInfoZonesLayout zones)
        {
            OwnerAppWindow = o;
            _Zones = zones;

            _ChannelCaptionText = _Zones.TopCaptionCaptionLabel;

            Image logoView = _Zones.LogoView;
            // The logo gets a fixed box and is centered in it; AspectFit scales the whole image
            // inside that box without distorting it.
            logoView.Margin = new Thickness(JalneRia.OSDValues.ChInfo.LogoMarginLeft, JalneRia.OSDValues.ChInfo.LogoMarginTop, JalneRia.OSDValues.ChInfo.LogoMarginRight, JalneRia.OSDValues.ChInfo.LogoMarginBottom);
            logoView.WidthRequest = Dimentions.ChannelInfoLogoWidth;
            logoView.HeightRequest = Dimentions.ChannelInfoLogoHeight;
            logoView.VerticalOptions = LayoutOptions.Center;
            logoView.HorizontalOptions = LayoutOptions.Center;
            logoView.Aspect = Aspect.AspectFit;

            //--------- Timeshift Caption (CurrentEpgCaption) --------
            _CurrentEpgCaption.FontSize = Dimentions.Font_Medium;
            _CurrentEpgCaption.MaxLines = 1;
            _CurrentEpgCaption.TextColor = MyColors.SecondColor;
            _CurrentEpgCaption.LineBreakMode = OsLineBreakMode;
            _Zones.EpgCaptionZone.Children.Add(_CurrentEpgCaption);

            //--------- Transponder Cat, .. --------
            _ChFormatOrErrorText.HorizontalOptions = LayoutOptions.FillAndExpand;
            // The format text expands to take the row's free width, which pushes the transponder
            // text to the row's end with its right margin.
            _ChFormatOrErrorText.MaxLines = 2;
            _ChFormatTextAndChartLayout.Children.Add(_ChFormatOrErrorText);
            _TransponderText.Margin = new Thickness(0, 0, Dimentions.LabelLeft, 0);
            _ChFormatTextAndChartLayout.Children.Add(_TransponderText);
            _Zones.EpgCaptionZone.Children.Add(_ChFormatTextAndChartLayout);

            //---------- Graph Chart -----------
            _NetworkStateOrHintTextAndTryButtonLayout.ColumnSpacing = Dimentions.LabelLeft;
            // A Star column for the text and an Auto column for the button: the text takes
            // whatever width the button leaves and wraps up to three lines.
            _NetworkStateOrHintTextAndTryButtonLayout.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
            _NetworkStateOrHintTextAndTryButtonLayout.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });

            // The bottom gap under the hint text is left out in BottomControls mode.
            if (OwnerAppWindow.VideoPanelManager.VideoPanelMode != EVideoPanelMode.BottomControls)
            {
                _NetworkStateOrHintText.Margin = new Thickness(0, 0, 0, Dimentions.VerticalDivForElements);
            }
            _NetworkStateOrHintText.MaxLines = 3;
            _NetworkStateOrHintTextAndTryButtonLayout.GridAdd(_NetworkStateOrHintText, 0, 0);

            _TryAgainButton.Margin = new Thickness(Dimentions.LabelLeft, 0, 0, 0);
            // Hidden at start; the model's UiUpdateViewsOnErrorState shows it only in the error
            // state.
            _TryAgainButton.IsVisible = false;
            _TryAgainButton._FormsMyControlHelper.IsFocusable = true;
            _TryAgainButton.Text = Loc.g.GetString("Button_Try again");
            // Runs the same retry action the model triggers for the INFO key while in the error
            // state.
            _TryAgainButton._FormsMyControlHelper.Click += () => ShortFunctions.DoTryChannelAgain();
            _TryAgainButton.FontSize = Dimentions.Font_Medium;
            _TryAgainButton.HorizontalOptions = LayoutOptions.Fill;
            _NetworkStateOrHintTextAndTryButtonLayout.GridAdd(_TryAgainButton, 1, 0);

            // ------- ret. back to first row -------
            _Zones.LeftBottomZone.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            _Zones.LeftBottomZone.GridAdd(_NetworkStateOrHintTextAndTryButtonLayout, 0, 0);

            // ---------- Current Epg -----------
            _CurrentEpgDescription.LineBreakMode = OsLineBreakMode;

            _Zones.LeftBottomZone.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            _Zones.LeftBottomZone.GridAdd(_CurrentEpgDescription, 0, 1);

            // -------------- Duration --------
            _EpgDurationFrame.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
            _EpgDurationFrame.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
            _EpgDurationFrame.ColumnSpacing = Dimentions.LabelLeft;

            _CurrentEpgProgressBar.HeightRequest = Dimentions.EpgDurationLineHeight;
            _CurrentEpgProgressBar.HorizontalOptions = LayoutOptions.FillAndExpand;
            _EpgDurationFrame.GridAdd(_CurrentEpgProgressBar, 0, 0);

            _EpgDurationLeftTextView.FontSize = Dimentions.Font_Small;
            _EpgDurationFrame.GridAdd(_EpgDurationLeftTextView, 1, 0);

            // ------- Rec Indicator -------
            _Zones.LeftBottomZone.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Star }); // push grid up
            _Zones.LeftBottomZone.GridAdd(_EpgDurationFrame, 0, 2);
            CreateRecordInfoLayoutPanel(_Zones.TimeshiftPanelZone);

            // Next-event lines are spaced by twice the standard vertical gap.
            _Zones.RightPanelZone.Spacing = Dimentions.VerticalDivForElements * 2;
            //---------- Next Epg Line -----------
            _NextEpgCaption.LineBreakMode = OsLineBreakMode;
            _NextEpgCaption.FontSize = Dimentions.Font_Medium;
            _Zones.RightPanelZone.Children.Add(_NextEpgCaption);

            //---------- NextAfterNext Epg Line -----------
            _NextAfterNextEpgCaption.LineBreakMode = OsLineBreakMode;
            _NextAfterNextEpgCaption.FontSize = Dimentions.Font_Medium;
            _Zones.RightPanelZone.Children.Add(_NextAfterNextEpgCaption);
        }

        /// <summary>
        /// Call once after construction with the model that owns these views; until then, tapping
        /// the record size text does nothing.
        /// </summary>
        public void Init(ChannelInfoModel model)
        {
            _RecordSizeText.GestureRecognizers.Add(new TapGestureRecognizer() { Command = new Command(model.RecordSize_Click) });
        }

        /// <summary>
        /// Builds the recording row (icon, file name, size) into the given stack, hidden until
        /// SetRecordInfoVisible(true) is called.
        /// </summary>
        void CreateRecordInfoLayoutPanel(StackLayout place)
        {
            _RecordInfoLayout.Orientation = StackOrientation.Horizontal;
            _RecordInfoLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
            _RecordInfoLayout.VerticalOptions = LayoutOptions.Center;
            _RecordInfoLayout.Padding = new Thickness(0, Dimentions.VerticalDivForElements, 0, 0);
            _RecordInfoLayout.IsVisible = false;

            _RecordImage = OSDTopTVPlaybackInfo.CreateImgeViewIndicatod("toolbar_record", null);
            _RecordImage.Margin = new Thickness(0, 0, Dimentions.SmallLogoAndCaptionDivSpace, 0);
            _RecordInfoLayout.Children.Add(_RecordImage);

            _RecordFileNameText.HorizontalOptions = LayoutOptions.FillAndExpand;
            // Head truncation cuts the start of long file names so their end stays readable; the
            // label sits in its own filling grid between the icon and the size.
            _RecordFileNameText.LineBreakMode = LineBreakMode.HeadTruncation;
            _RecordFileNameText.MaxLines = 1;
            var grid = new Grid() { HorizontalOptions = LayoutOptions.FillAndExpand };
            grid.Children.Add(_RecordFileNameText);
            _RecordInfoLayout.Children.Add(grid);

            _RecordSizeText.MaxLines = 1;
            _RecordSizeText.Margin = new Thickness(Dimentions.LeftRightBorder, 0, 0, 0);
            _RecordSizeText.HorizontalOptions = LayoutOptions.Center;
            _RecordInfoLayout.Children.Add(_RecordSizeText);

            place.Children.Add(_RecordInfoLayout);

            // Tapping the record icon opens the recording info dialog for the current graph's
            // recording, with its ID as the dialog tag. When no recording is found, the tap does
            // nothing.
            _RecordImage.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    var dialogParams = new DialogParams(OwnerAppWindow);
                    BaseEngine.RecordProcessID recordId = Main.GetCurrentGraph().IsAnyRecordingInGraph();
                    if (recordId != null)
                    {
                        dialogParams.Tag = recordId;
                        PlatformDialogs.PopupBaseUIElemetsDlg(EUIElementsDialogID.RecordProcessInfo, dialogParams);
                    }
                })
            });
        }

        /// <summary>
        /// Creates the chart only once; later calls leave the existing view alone. Index 2 places
        /// it after the two labels the constructor adds to the row, so the row must already hold
        /// both.
        /// </summary>
        internal void AddTrafficChartViewToLayout()
        {
            int parentItemIndex = 2;

            if (_TrafficGraphView == null)
            {
                _TrafficGraphView = new TrafficGraphView(OwnerAppWindow);
                _TrafficGraphView.WidthRequest = Dimentions.TrafficChartWidth;
                // Fill without expand: the chart stretches to the row height while keeping its
                // fixed width.
                _TrafficGraphView.VerticalOptions = new LayoutOptions(LayoutAlignment.Fill, false);
                _ChFormatTextAndChartLayout.Children.Insert(parentItemIndex, _TrafficGraphView);
            }
        }
        /// <summary>
        /// Also passes the long-caption flag on to the zones layout.
        /// </summary>
        public void SetChannelCaptionText(string caption, bool bLongCaptionMode)
        {
            this._ChannelCaptionText.Text = caption;
            Zones.bLongCaptionMode = bLongCaptionMode;
        }
        
        public void SetTransponderInfoText(string txt)
        {
            this._TransponderText.Text = txt;
        }
        public void SetTransponderInfoVisible(bool visible)
        {
            this._TransponderText.IsVisible = visible;
        }

        public void SetChFormatOrErrorColor(bool isError)
        {
            this._ChFormatOrErrorText.TextColor = isError ? MyColors.ErrorColor : MyColors.SecondColor;
        }
        public void SetChFormatOrErrorText(string txt)
        {
            this._ChFormatOrErrorText.Text = txt;
        }
        public void SetChFormatOrErrorVisible(bool visible)
        {
            this._ChFormatOrErrorText.IsVisible = visible;
        }

        public void SetNetworkStateOrHintText(string txt)
        {
            this._NetworkStateOrHintText.Text = txt;
        }
        public void SetNetworkStateOrHintTextOrHideIfEmpty(string txt)
        {
            this._NetworkStateOrHintText.SetTextAndHideIfEmpty(txt);
        }
        public void SetNetworkStateOrHintVisible(bool visible)
        {
            this._NetworkStateOrHintText.IsVisible = visible;
        }

        public void SetRecordInfoVisible(bool v)
        {
            _RecordInfoLayout.IsVisible = v;
        }
        public void SetRecordFileNameTextAndHideIfEmpty(string txt)
        {
            if (_RecordFileNameText != null)
            {
                _RecordFileNameText.SetTextAndHideIfEmpty(txt);
            }
        }

        /// <summary>
        /// Reports the current caption's visibility rather than checking its text.
        /// </summary>
        public bool IsCurrentEpgVisible()
        {
            return _CurrentEpgCaption.IsVisible;
        }
        public void SetCurrentEpgCaptionTextAndHideIfEmpty(string s)
        {
            _CurrentEpgCaption.SetTextAndToolTipAndHideIfEmpty(s);
        }

        public void SetCurrentEpgDesctiptionTextAndHideIfEmpty(string s)
        {
            _CurrentEpgDescription.SetTextAndToolTipAndHideIfEmpty(s);
        }
        /// <summary>
        /// Writes the same bForceHide flag as the model's UiUpdateViewsOnErrorState, so whichever
        /// call runs last decides.
        /// </summary>
        public void SetCurrentEpgDesctiptionMaxLines(int maxLines, bool bForceHide)
        {
            _CurrentEpgDescription.bForceHide = bForceHide;
            _CurrentEpgDescription.MaxLines = maxLines;
        }

        public void SetEpgDurationFrameVisible(bool v)
        {
            _EpgDurationFrame.IsVisible = v;
        }
        /// <summary>
        /// The bar value is set on every call, even when the duration label ends up hidden.
        /// </summary>
        public void SetEpgDurationOrHide(string durationStr, int durationPercent)
        {
            _EpgDurationLeftTextView.SetTextAndHideIfEmpty(durationStr);
            _CurrentEpgProgressBar.Value100 = durationPercent;
        }

        public void SetEpgNextTextsOrHide(string next, string nextAfterNext)
        {
            _NextEpgCaption.SetTextAndToolTipAndHideIfEmpty(next);
            _NextAfterNextEpgCaption.SetTextAndToolTipAndHideIfEmpty(nextAfterNext);
        }
        /// <summary>
        /// Both next-event lines share one limit.
        /// </summary>
        public void SetEpgNextMaxLines(int maxLines)
        {
            _NextAfterNextEpgCaption.MaxLines = maxLines;
            _NextEpgCaption.MaxLines = maxLines;
        }

        /// <summary>
        /// If the chart exists, only its visibility changes. If not, true creates it (Forms views
        /// start visible) and false does nothing, so the chart is never built just to be hidden.
        /// </summary>
        public void SetVisibleGraphChart(bool b)
        {
            if (_TrafficGraphView != null)
            {
                _TrafficGraphView.IsVisible = b;
                return;
            }
            if (b) AddTrafficChartViewToLayout();
        }

        /// <summary>
        /// Forwards a timer tick to the chart; does nothing before the chart exists.
        /// </summary>
        public void RefreshGraphChart()
        {
            if (_TrafficGraphView != null)
            {
                _TrafficGraphView.OnTimer();
            }
        }
    }
}
