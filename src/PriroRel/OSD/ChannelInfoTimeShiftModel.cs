using System;
using PriroRel.MyViews;
using UIC.AppWindows;
using UIC.Helpers;
using Xamarin.Forms;

namespace PriroRel.OSD
{
	// The channel info's timeshift bar: shown while the timeshift is on (a choice kept for all windows,
	// toggled by its button) and the engine works, hidden while the channel is in error.
	class ChannelInfoTimeShiftModel
	{
		static bool g_bTimeShiftVisible = true;
		static event Action g_OnTimeShiftVisibleChanged;

		public AppWindow OwnerAppWindow { get; private set; }

		internal BaseTimeShiftTrackBarView _PanelTimeShiftBar;

		readonly StackLayout _Zone;
		readonly Action _OnChangedCurrentEpgEvent;
		readonly bool _bEngineWorking;
		readonly bool _bManualChannelInfo;
		bool _bErrorState;

		public ChannelInfoTimeShiftModel(StackLayout zone, Action onChangedCurrentEpgEvent, bool isEngineWorking, bool isManualChannelInfo, AppWindow w)
		{
			_Zone = zone;
			_OnChangedCurrentEpgEvent = onChangedCurrentEpgEvent;
			_bEngineWorking = isEngineWorking;
			_bManualChannelInfo = isManualChannelInfo;
			OwnerAppWindow = w;
			g_OnTimeShiftVisibleChanged += UpdateVisible;
			UpdateVisible();
		}

		public static void DoChangeTimeShiftVisible(bool visible)
		{
			if (g_bTimeShiftVisible == visible)
				return;
			g_bTimeShiftVisible = visible;
			g_OnTimeShiftVisibleChanged?.Invoke();
		}

		public static void ToggleTimeshiftVisible()
		{
			DoChangeTimeShiftVisible(!g_bTimeShiftVisible);
		}

		// The user moves the bar's cursor (the time shown follows it, not the playback).
		public bool IsTimeShiftControlTrackingMode
		{
			get { return OwnerAppWindow.OSD != null && OwnerAppWindow.OSD.TimeShiftTimeWindow.IsTrakingMode; }
		}

		// An error of the channel hides the bar, its end shows it again.
		public void _StateManager_UpdateTimeshiftVisibleAfterErrorChange(bool errorState)
		{
			_bErrorState = errorState;
			UpdateVisible();
		}

		public bool OnKeypress(UICKeyEventArgs args, out bool result)
		{
			result = false;
			return false;
		}

		public void OnTimer()
		{
			if (_PanelTimeShiftBar != null)
				_PanelTimeShiftBar.InvalidateFromModel();
		}

		public void OnUpdateSize(EVideoPanelMode mode)
		{
			if (_PanelTimeShiftBar != null)
				_PanelTimeShiftBar.InvalidateFromModel();
		}

		public void OnDestory()
		{
			g_OnTimeShiftVisibleChanged -= UpdateVisible;
			RemoveBar();
		}

		void UpdateVisible()
		{
			bool visible = g_bTimeShiftVisible && _bEngineWorking && !_bErrorState;
			if (visible && _PanelTimeShiftBar == null)
			{
				_PanelTimeShiftBar = new BaseTimeShiftTrackBarView(OwnerAppWindow, true);
				_PanelTimeShiftBar.HeightRequest = UIC.Dimentions.ToolBarButtonSize;
				_PanelTimeShiftBar.HorizontalOptions = LayoutOptions.FillAndExpand;
				_Zone.Children.Add(_PanelTimeShiftBar);
				_OnChangedCurrentEpgEvent?.Invoke();
			}
			else if (!visible)
				RemoveBar();
		}

		void RemoveBar()
		{
			if (_PanelTimeShiftBar == null)
				return;
			_Zone.Children.Remove(_PanelTimeShiftBar);
			_PanelTimeShiftBar.OnDestroy();
			_PanelTimeShiftBar = null;
		}
	}
}
