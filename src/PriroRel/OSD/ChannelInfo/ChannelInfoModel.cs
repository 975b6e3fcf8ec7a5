/*
 * Drives the channel info overlay on top of ChannelInfoViews. The constructor wires tap gestures
 * and window events. It also creates a logo model and a timeshift model, and an indicators manager
 * unless bottom OSD buttons and the BottomControls panel mode are both in effect. OnDestroy
 * releases those subscriptions and models. Timer ticks and key presses reach the timeshift model
 * before the base handling. The error state and the need for the next-EPG frame are kept apart and
 * combined, so the right panel shows only when the frame is wanted and no error is active.
 */
using System;
using PriroRel.MyViews;
using JalneRia;

using Xamarin.Forms;
using UIC.AppWindows;
using UIC.Helpers;
using UIC.OSD;
using UIC.OSD.ChannelInfo;
using UIC.PopupDialogs;
using CPC.Loc;
using UIC.Actions;

using CPC;
using CPC.Engines;
using UIC;
using CPC.Customization;
using static UIC.OSD.ChannelInfo.UICIndicatorsManager;
using UIC.OSD.Timeshift;

namespace PriroRel.OSD.ChannelInfo
{
	class ChannelInfoModel : UICChannelInfoModel
	{
		ChannelInfoViews _ProgTVViews;
		ChannelInfoLogoModel _LogoModel;
		ChannelInfoTimeShiftModel _TimeShiftModel;

		/// <summary>
		/// Casts the base class's manager field to this project's IndicatorsManager type. It is
		/// null when the constructor skipped creating the manager or when the field holds another
		/// type.
		/// </summary>
		IndicatorsManager IndicatorsManager
		{
			get
			{
				return _IndicatorsManager as IndicatorsManager;
			}
		}
		
		public ChannelInfoModel(ChannelInfoViews v, bool isManualChannelInfo) : base(v, v.OwnerAppWindow)
		{
			_ProgTVViews = v;

			//logo
			_LogoModel = new ChannelInfoLogoModel(v.Zones.LogoView);

			//current and next events host channel info popup
			if (_ProgTVViews.OwnerAppWindow.VideoPanelManager.VideoPanelMode == EVideoPanelMode.Overlapping)
			{
				// The EPG captions open the EPG only in Overlapping video panel mode; in other
				// modes they get no tap handler at all.
				_ProgTVViews._CurrentEpgCaption.GestureRecognizers.Add(new TapGestureRecognizer() { Command = new Command(() => ShowEpgClick()) });
				_ProgTVViews._CurrentEpgDescription.GestureRecognizers.Add(new TapGestureRecognizer() { Command = new Command(() => ShowEpgClick()) });
				_ProgTVViews._NextEpgCaption.GestureRecognizers.Add(new TapGestureRecognizer() { Command = new Command(() => ShowEpgClick()) });
				_ProgTVViews._NextAfterNextEpgCaption.GestureRecognizers.Add(new TapGestureRecognizer() { Command = new Command(() => ShowEpgClick()) });
			}

			//timerSymbol Click
			_ProgTVViews._CurrentEpgProgressBar.GestureRecognizers.Add(new TapGestureRecognizer() { Command = new Command(ShowTimeshiftClick) });
			_ProgTVViews._EpgDurationFrame.GestureRecognizers.Add(new TapGestureRecognizer() { Command = new Command(ShowTimeshiftClick) });
			
			//indicators
			_ProgTVViews.OwnerAppWindow.OSD.LeftMenuVisibleChanged += OnLeftMenuVisibleChange;
			
			//timeshift
			_TimeShiftModel = new ChannelInfoTimeShiftModel(_ProgTVViews.Zones.TimeshiftPanelZone, OnChangedCurrentEpgEventByTimeshift, Main.IsProgEngineWorking, isManualChannelInfo, _ProgTVViews.OwnerAppWindow);
			// The manager is skipped only when OSD buttons sit at the bottom and the panel uses
			// BottomControls. The resize handler is attached only together with it, so
			// IndicatorsZone_SizeChanged always finds a manager.
			if ((!GlobalUI.bOsdButtonsInBottom) || (_TimeShiftModel.OwnerAppWindow.VideoPanelManager.VideoPanelMode != EVideoPanelMode.BottomControls))
			{
				_IndicatorsManager = new IndicatorsManager(_ProgTVViews.Zones.IndicatorsZone2, _TimeShiftModel, this, _TimeShiftModel.OwnerAppWindow,
					!_ProgTVViews.Zones.bIndicatorsInBottom, _ProgTVViews.Zones.bSmallIndicatorsBottoms,
					EButtons.Audio | EButtons.Subtitile);
				_ProgTVViews.Zones.RootView.SizeChanged += IndicatorsZone_SizeChanged;
			}
			
			// Ties timeshift visibility to the base class's error-state change notification.
			UpdateTimeshiftVisibleAfterErrorChange += _TimeShiftModel._StateManager_UpdateTimeshiftVisibleAfterErrorChange;
			_ProgTVViews.OwnerAppWindow.DisplayState.OnScreenSizeChanged += RootView_SizeChanged;
		}

		public override void AfterInit()
		{
			base.AfterInit();
		}

		private void IndicatorsZone_SizeChanged(object sender, System.EventArgs e)
		{
			IndicatorsManager.OnResize(_ProgTVViews.Zones.RootView.Width, _ProgTVViews.Zones.bSmallIndicatorsBottoms);
		}

		public override void OnDestroy()
		{
			_ProgTVViews.OwnerAppWindow.DisplayState.OnScreenSizeChanged -= RootView_SizeChanged;
			// Also runs when no indicators manager was created, since removing a handler that was
			// never added to a C# event does nothing.
			_ProgTVViews.Zones.RootView.SizeChanged -= IndicatorsZone_SizeChanged;
			_TimeShiftModel.OnDestory();
			_LogoModel.OnDestroy();

			_ProgTVViews.OwnerAppWindow.OSD.LeftMenuVisibleChanged -= OnLeftMenuVisibleChange;
			
			base.OnDestroy();
		}
		
		
		// REACHTIME METHODS:
		public override void OnTimer()
		{
			// Serializes ticks on this instance; ticks arriving while the base reports not working
			// are dropped before the timeshift model is touched.
			lock (this)
			{
				if (!base._bWorking) return;
				_TimeShiftModel.OnTimer();
				base.OnTimer();
			}
		}

		/// <summary>
		/// The timeshift model gets the key first, and its result passes through when it handles
		/// it. Otherwise, only in the error state, INFO is consumed on both press and release, but
		/// the retry runs only on press, so one keystroke retries once.
		/// </summary>
		public bool OnKeypress(UICKeyEventArgs args, out bool result)
		{
			if (_TimeShiftModel != null)
			{
				if (_TimeShiftModel.OnKeypress(args, out result))
				{
					return true;
				}
			}
			
			result = false;
			if (!bLastErrorState) return false;

			if (args.UpdatedKey == MyKeycode.INFO)
			{
				result = true;
				if (args.bIsDown) UIC.Helpers.ShortFunctions.DoTryChannelAgain();
				return true;
			}

			return false;
		}

		protected override void LogoModel_OnSetChannel()
		{
			if (_LogoModel != null) _LogoModel.OnChannelChange();
		}
        #region REACTTIME PROGTVSPECIFWIC AREA:

		protected override bool IsTimeShiftControlNoTrackingMode()
		{
			// A missing timeshift model counts as no-tracking mode.
			return _TimeShiftModel == null || !_TimeShiftModel.IsTimeShiftControlTrackingMode;
		}

		protected override void UpdateTimeShiftSize()
		{
			if (_TimeShiftModel != null)
			{
				_TimeShiftModel.OnUpdateSize(_TimeShiftModel.OwnerAppWindow.IUIMainApi_VideoPanel_GetMode()); // for other mode coordinates is not changed
			}
		}

		protected override void UiUpdateViewsOnErrorState(bool errorState)
		{
			_ProgTVViews._TryAgainButton.IsVisible = errorState;
			// The description is also hidden while the window forces full screen on a small
			// screen.
			_ProgTVViews._CurrentEpgDescription.bForceHide = errorState || OwnerAppWindow.DisplayState.bForceAllScreenOnSmallScreen;
			_ProgTVViews._CurrentEpgCaption.bForceHide = errorState;
			// The right panel needs both no error and a pending next-EPG frame request;
			// SetNextEpgFrameVisible applies the same rule from the other side.
			_ProgTVViews.Zones.bRightPanelVisible = !errorState && _bNeedNextEpgFrame;
		}

		#endregion

		/// <summary>
		/// Only Overlapping mode reacts: the OSD first drops to none-or-record mode, then the
		/// timeshift panel is shown.
		/// </summary>
		private void ShowTimeshiftClick()
		{
            if (_ProgTVViews.OwnerAppWindow.VideoPanelManager.VideoPanelMode == EVideoPanelMode.Overlapping)
            {
                _ProgTVViews.OwnerAppWindow.OSD.ToNoneOrRecordMode();
                _ProgTVViews.OwnerAppWindow.OSD.ShowTimeshift(true);
            }
		}

		private bool _bIsLeftMenuVisible
		{
			get { return _ProgTVViews.OwnerAppWindow.OSD.LeftMenuVisible_LastValue; }
		}
		/// <summary>
		/// Ignored once the model is not working; otherwise the next-EPG frame refresh is posted to
		/// the UI thread instead of running inside the event call.
		/// </summary>
		private void OnLeftMenuVisibleChange(bool vis)
		{
            if (!base._bWorking) return;

			CPC.PlatformDepended.Sync.UIRunAsync(() =>
			{
				UpdateNextEpgFrame();
			});
		}
		
		/// <summary>
		/// Stores the request even during an error, so UiUpdateViewsOnErrorState can bring the
		/// right panel back once the error clears.
		/// </summary>
		protected override void SetNextEpgFrameVisible(bool v)
		{
			_bNeedNextEpgFrame = v;
			_ProgTVViews.Zones.bRightPanelVisible = v && !bLastErrorState;
		}
	}
}
