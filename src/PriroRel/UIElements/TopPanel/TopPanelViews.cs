/*
 * Views for the top toolbar: image buttons, a battery indicator, a clock and a volume control.
 * Each width-managed item takes the remaining width by reference in ITopPanelItem_UpdateWidthPull,
 * decides whether it fits and subtracts the space it uses. The volume view later gets the leftover
 * in ApplyWidth and can grow. Battery and clock are shown only in mobile fullscreen mode. The
 * battery view shares its OSD calls between touch handlers and OnDestroy under a lock on itself.
 */
using System;
using Tools;
using CPC;
using CPC.Engines;
using CPC.Customization;
using Xamarin.Forms;
using PriroRel.MyViews;
using UIC.UIElementModels.TopButtons;
using UIC;
using static PriroRel.MyViews.Helpers.FormsMyControlHelper;
using PriroRel.FtvAppWindows;
using UIC.Helpers;
using UIC.Actions;
using UIC.Actions.Items;
using UIC.UIElementModels;
using UIC.Managers;
using UIC.AppWindows;

namespace PriroRel.UIElements.TopPanel
{
	// --------------------------------------------------------------
	internal class TopButtonView : ITopButtonView
	{
		protected ImageButtonView _ImageButton;
		private TopButtonBase _Model;
		/// <summary>
		/// The click goes straight to the model. Size and image are set before the button is added
		/// to the parent.
		/// </summary>
		public TopButtonView( IGroup parent, TopButtonBase model )
		{
			_Model = model;
			_ImageButton = new ImageButtonView(true);
			_ImageButton._FormsMyControlHelper.Click += _Model.OnClick;
			ITopButtonView_SetSizeAndMargin();
			ITopButtonView_UpdateImage(false);
			parent.AddChild(_ImageButton);
		}
		private void OnImageSkinUpdate(object sender, EventArgs e)
		{
			ITopButtonView_UpdateImage(false);
			_ImageButton.AfterScale2();
			ITopButtonView_SetSizeAndMargin();
		}
		public void ITopButtonView_UpdateImage(Boolean needAnimation) 
		{
			String ImgName = _Model.GetImageName();
			// Animated switching needs an existing image; the first call, from the constructor,
			// always sets the source directly.
			if( _ImageButton.Source != null && needAnimation ) {
				_ImageButton.SwitchTo(ImgName);
			} else {
				_ImageButton.Source = JalneRia.UIImagesManager.MyImageFromResource(ImgName);
			}
		}
		public void ITopButtonView_SetVisible(Boolean v) 
		{
			// Returning early means the model hears of visibility only on a real change.
			if( _ImageButton.IsVisible==v) 
				return;
			_ImageButton.IsVisible = v;
			_Model.OnViewVisibleChange(v);
		}
		public void ITopButtonView_SetFocusable(Boolean v) => _ImageButton.SetFocusable(v);
		public void ITopButtonView_RequestFocus() => (_Model._ButtonBaseParams.OwnerAppWindow as AppWindowForms).FocusManager.DoRequestFocus( _ImageButton );
		public void ITopButtonView_SetSizeAndMargin() 
		{
			_ImageButton.HeightRequest = _Model._ButtonBaseParams._LocalToolBarButtonSize;
			_ImageButton.WidthRequest = _Model._ButtonBaseParams._LocalToolBarButtonSize;
		}

		public static Double GetToolBarHeight( TopButtonsParams p ) => p._LocalToolBarButtonSize;
		public Double ITopButtonView_GetWidth() => _Model._ButtonBaseParams._LocalToolBarButtonSize;
	}
	// --------------------------------------------------------------
	internal class TopPanelBatteryLevelView : ITopPanelItem
	{
		private BattaryLevelView _BatteryLevelView;
		/// <summary>
		/// The touch receiver shares grid cell 0,0 with the battery view and lies on top of it, so
		/// it gets the touches.
		/// </summary>
		private NativeGrid _RootLayout = new NativeGrid();
		protected MyViews.NativeTouchReceiverView _TouchReceiverView = new MyViews.NativeTouchReceiverView();
		private Boolean _bTerminated = false;
		private DateTime _TouchTime = DateTime.MinValue;
		/// <summary>
		/// -1 differs from any non-negative reading by at least 1, so the first reading always
		/// passes the change check in OnTimer.
		/// </summary>
		private float _lastValue = -1;
		private Double _FixedWidth;
		private AppWindow OwnerAppWindow;

		public TopPanelBatteryLevelView( IGroup parent, AppWindow o )
		{
			OwnerAppWindow = o;
			FtvPlatformDepended.BatteryLevel.OnCreate();
			_BatteryLevelView = new BattaryLevelView();
			_BatteryLevelView.WidthRequest = _FixedWidth = Dimentions.ToolBarButtonSize;
			_BatteryLevelView.HeightRequest = Dimentions.ToolBarButtonSize;
			_BatteryLevelView.VerticalOptions = LayoutOptions.Center;
			_BatteryLevelView.HorizontalOptions = LayoutOptions.Center;
			FrameworkConverter.GridAdd(_RootLayout, _BatteryLevelView, 0, 0 );
			FrameworkConverter.GridAdd( _RootLayout, _TouchReceiverView, 0, 0 );
			parent.AddChild(_RootLayout);
			_TouchReceiverView._FormsMyControlHelper.MyTouchDip += MyTouchEventProc;
		}
		/// <summary>
		/// While the finger moves, the battery percent goes to the OSD clock; on lift or cancel, -1
		/// is sent instead. Other actions are not handled and return false.
		/// </summary>
		private Boolean MyTouchEventProc(float x, float y, EMyTouchAction action )
		{
			switch( action )	
			{
				case EMyTouchAction.Motion:
					// The lock and the flag stop OSD calls once OnDestroy has run.
					lock( this )
						if( ! _bTerminated )
							OwnerAppWindow.OSD.DoClockViewSetPercent( (int)(_BatteryLevelView.Value * 100) );
					return true;
				case EMyTouchAction.Canceled:
				case EMyTouchAction.End: // Finger Up
					lock( this )
						if( ! _bTerminated )
							OwnerAppWindow.OSD.DoClockViewSetPercent( -1 );
					return true;
			}
			return false;
		}
		private void OnTouch() // Если отказаться от сенсоров
		{
			lock( this )
				if( ! _bTerminated )
					OwnerAppWindow.OSD.DoClockViewSetPercent( (int)(_BatteryLevelView.Value * 100) );
		}

		public void OnTimer()
		{
			// Any failure while reading the battery is ignored and the previous value stays.
			try
			{
				if( !FtvPlatformDepended.BatteryLevel.IsNeedBattery())
					return;
				float f = FtvPlatformDepended.BatteryLevel.GetBatteryLevelF();
				// Changes under 0.02 are skipped, e.g. with 0.50 shown a reading of 0.51 is
				// ignored while 0.53 is applied.
				if( Math.Abs( _lastValue - f ) < 0.02 )
					return;
				_lastValue = f;
				_BatteryLevelView.Value = f;
				if( _TouchTime != DateTime.MinValue ) 
				{
					TimeSpan tspan = DateTime.UtcNow - _TouchTime;
					if( tspan >= TimeSpan.FromSeconds(3) )
						OwnerAppWindow.OSD.DoClockViewSetPercent( -1 );
					else 
						OwnerAppWindow.OSD.DoClockViewSetPercent( (int)(f * 100) );
				}
			} catch { }
		}

		/// <summary>
		/// Visible only in fullscreen and only when more width remains than the fixed button size,
		/// which is then subtracted.
		/// </summary>
		public Boolean ITopPanelItem_UpdateWidthPull( ref Double parentWidth )
		{
			Double ForecastWidth = _FixedWidth;
			Boolean isFullscreen = UIC.PlatformDepended.API.MobileFullscreenMode.IsFullscreen();

			Boolean isVisible = (parentWidth > ForecastWidth)  && isFullscreen;
			_BatteryLevelView.IsVisible = isVisible;
			if( !isVisible )
				return false;
			parentWidth -= ForecastWidth;
			return true;
		}
		/// <summary>
		/// Setting the flag under the same lock means a touch handler already inside its lock
		/// finishes before teardown.
		/// </summary>
		public void OnDestroy()
		{
			lock( this ) {
				_bTerminated = true;
				FtvPlatformDepended.BatteryLevel.OnDestroy();
			}
		}

	}
	// --------------------------------------------------------------
	internal class TopPanelClockView : ITopPanelItem
	{
		public ClockView _Clock;

		public TopPanelClockView( IGroup parent, AppWindow o)
		{
			_Clock = new ClockView(o);
			_Clock.VerticalOptions = LayoutOptions.Center;
			_Clock.HorizontalOptions = LayoutOptions.Center;
			_Clock._FormsMyControlHelper.Click += Clock_Click;
			parent.AddChild( _Clock );
		}
		public void OnDestroy() => _Clock.OnDestroy();
		public void OnTimer() => _Clock.OnTimer();
		private Double _ForecastWidth = -1;
		public Boolean ITopPanelItem_UpdateWidthPull(ref Double parentWidth)
		{
			// The width is computed on the first call only, with -1 as the "not yet" marker, and
			// cached.
			if( _ForecastWidth <= 0) // -1
			{
				// Puts in the widest sample text to measure, then restores the shown text.
				String s = _Clock.Text;
				_Clock.Text = TimeFormat.MaxWidthTextLine;
				SizeRequest r = _Clock.Measure(1000, 1000, MeasureFlags.None); // Рассчитывает нужное место, но источники шумят при смене текста ... 
				_Clock.Text = s;
				_ForecastWidth = r.Request.Width + _Clock.Padding.HorizontalThickness;
				_ForecastWidth = Dimentions.TextBoxWidth;
			}
			
			// The margin counts against the parent's width, but only the bare width goes into
			// WidthRequest.
			Double ForecastWidthInParent = _ForecastWidth + _Clock.Margin.HorizontalThickness;
			Boolean isVisible = (parentWidth > ForecastWidthInParent) && UIC.PlatformDepended.API.MobileFullscreenMode.IsFullscreen();
			_Clock.WidthRequest = _ForecastWidth;
			_Clock.IsVisible = isVisible;
			if( isVisible ) // #v2.1.? - чтобы уменьшать список каналов и остальное справа
				parentWidth -= ForecastWidthInParent;
			return isVisible;
		}

		/// <summary>
		/// In screenshot mode a click on the clock takes a screenshot instead of opening the guide.
		/// </summary>
		private void Clock_Click()
		{
			if( GlobalCPC.ScreenShortMode != GlobalCPC.EScreenShotMode.Off ) { 
				CPC.PlatformDepended.Application.ScreenShot(null);
				return;
			}
			if( IsEpgEventsInCurrentNode )
				SwitchToGuide.ShowGuide(false);
		}

		/// <summary>
		/// True only when the current channel of the current graph is a TV channel with at least
		/// one EPG event.
		/// </summary>
		private Boolean IsEpgEventsInCurrentNode 
		{ 
			get 
			{
				BaseTypes.ChannelID cid = CurrentChannelStore.UI_GetCurrent_ChannelID( BaseEngine.GraphID.Current() );
				if( cid.IsEmpty() )
					return false;
				EPG.Data.EpgChannel ec = EPG.EpgInstance.MainStorage.FindGlobal( cid );
				if( ec == null )
					return false;
				if( ec.OrigenalChannel.ChannelType != BaseTypes.EChannelType.TV )
					return false;
				return ec.Events.Events.Count > 0;
			}
		}
	}
	// --------------------------------------------------------------
	internal class TopPanelVolumeView : ITopPanelItem
	{
		Xamarin.Forms.Grid _VolumePanel;
		private OSD.ChannelInfo.VolumeControlHelper _VolumeControlHelper;
		public Xamarin.Forms.View Root => _VolumePanel;

		/// <summary>
		/// These widths add one toolbar button and one divider to the slider width.
		/// </summary>
		public static Double MinWidthConst => Dimentions.ToolBarVolumeMinWidth + Dimentions.ToolBarButtonSize + Dimentions.ToolBarButtonDiv;
		public static Double MinMinWidthConst => Dimentions.ToolBarVolumeMinMinWidth + Dimentions.ToolBarButtonSize + Dimentions.ToolBarButtonDiv;
		public static Double MaxWidthConst => Dimentions.ToolBarVolumeMaxWidth + Dimentions.ToolBarButtonSize + Dimentions.ToolBarButtonDiv;
		/// <summary>
		/// The volume control is needed only when audio control exists and no external player is in
		/// use.
		/// </summary>
		public static Boolean IsNeedVisibleVolume => ( CPC.Engines.Audio.ControlType != CPC.Engines.Audio.EControlType.None && !CPC.Engines.Main.IsExternalPlayer );

		public Boolean bEnabledVisible = true;
		private Boolean _bVisible = true;

		/// <summary>
		/// The panel is not added to any parent here; callers place it through Root. AfterCreate
		/// and OnDestroy pass through to the helper.
		/// </summary>
		public TopPanelVolumeView( AppWindow wnd )
		{
			_VolumePanel = new DefaultFrameworkGrid("TopPanelVolumeView");
			_VolumePanel.WidthRequest = MinWidthConst;
			_VolumePanel.VerticalOptions = LayoutOptions.Center;
			_VolumePanel.HorizontalOptions = LayoutOptions.Fill;
			_VolumeControlHelper = new OSD.ChannelInfo.VolumeControlHelper( wnd, _VolumePanel );
		}
		public void AfterCreate() => _VolumeControlHelper.AfterCreate();
		public void OnDestroy() => _VolumeControlHelper.OnDestroy();
		public Boolean ITopPanelItem_UpdateWidthPull(ref Double parentWidth)
		{
			if (!bEnabledVisible)
			{
				_bVisible = false;
				return false;
			}
			// The clamp, then the strict comparison, show the control only when parentWidth is
			// above MinWidthConst, and it then reserves exactly MinWidthConst. E.g. parentWidth
			// between the two minimums gives _Width equal to parentWidth, and the row is hidden.
			Double _Width = Math.Min(Math.Max(MinMinWidthConst, parentWidth), MinWidthConst);
			_bVisible = parentWidth > _Width;
			_VolumePanel.IsVisible = _bVisible;
			if (!_bVisible)
				return false;
			// Remembered so ApplyWidth can give the reserved width back before regrowing.
			_UpdateWidthPullWidth = _Width;
			parentWidth -= _Width;
			return true;
		}
		public Boolean ApplyWidth(Double parentWidth)
		{
			Double _Width;
			// Adding the reservation back gives the control's full available width, capped at
			// MaxWidthConst. Below MinMinWidthConst it is hidden.
			parentWidth += _UpdateWidthPullWidth;
			if( !_bVisible || parentWidth < MinMinWidthConst ) {
				_VolumePanel.WidthRequest = 0;
				_VolumePanel.IsVisible = false;
				return false;
			}
			_VolumePanel.IsVisible = true;
			_Width = Math.Min(MaxWidthConst, parentWidth);
			_VolumePanel.WidthRequest = _Width;
			return true;
		}
		private Double _UpdateWidthPullWidth;
		private bool _SecondLineMode = false;

		/// <summary>
		/// Entering second-line mode resets the width request to -1, which leaves sizing to the
		/// layout, and forces the control visible. Leaving the mode changes nothing else.
		/// </summary>
		public void SetSecondLineMode(bool bSecondLineMode)
		{
			_SecondLineMode = bSecondLineMode;
			if (_SecondLineMode)
			{
				_VolumePanel.WidthRequest = -1;
				_VolumePanel.IsVisible = true;
			}
		}
	}

	// --------------------------------------------------------------
}
