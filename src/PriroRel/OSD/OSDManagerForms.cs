using System;
using BaseEngine;
using BaseTypes;
using PriroRel.Code;
using PriroRel.MainForm;
using PriroRel.MyViews;
using PriroRel.OSD.ChannelInfo;
using PriroRel.UIElements.TopPanel;
using PriroRel.VideoPanels.Equalizer;
using UIC;
using UIC.AppWindows;
using UIC.Helpers;

namespace PriroRel.OSD
{
	// The OSD of a Forms window over its UIC base: the toolbar in the top place and one bottom panel
	// (the channel info, or the volume, zoom … shown for a while) in the bottom place of the TV/radio panel
	// that owns them. A panel: CreateView, put in place, AfterCreate; UpdateInformation when a channel or
	// file is set; OnTimer; OnDestroy when it is replaced. Keys go first to the bottom panel.
	class OSDManagerForms : UIC.OSD.OSDManager
	{
		// The TV/radio panel that holds the OSD's places.
		public interface IOSDManagerOwner
		{
			void OSDManagerOwner_SetTopTranserency(bool tr);
			void OSDManagerOwner_SetBottomTranserency(bool tr);
		}

		IOSDManagerOwner _Owner;
		SimpleGradientSingleLayout _BottomPlace;
		SimpleGradientSingleLayout _TopPlace;
		BaseUITopPanel _TopPanel;
		BaseUIBottomPanel _BottomPanel;
		EqualizerPanel _EqualizerPanel;
		bool _LeftMenuVisible;

		// The clock of the window's toolbar (set by the ClockView while it exists).
		internal ClockView _ClockView;

		public OSDManagerForms(AppWindow o) : base(o)
		{
			CPC.Engines.Main.OnSetChannelOrFile += Main_OnSetChannelOrFile;
		}

		internal OSDChannelInfo InfoButtonPanelOrNull { get { return _BottomPanel as OSDChannelInfo; } }

		public override bool LeftMenuVisible_LastValue { get { return _LeftMenuVisible; } }

		public override event Action<bool> LeftMenuVisibleChanged;

		public override event Action OnChangeMode;

		// No panel in the bottom place (subtitles alone are not a panel).
		public override bool IsNoneOrSubtitles { get { return _BottomPanel == null && _EqualizerPanel == null; } }

		public void OnInitParentPanel(IOSDManagerOwner owner, SimpleGradientSingleLayout bottom, SimpleGradientSingleLayout top)
		{
			_Owner = owner;
			_BottomPlace = bottom;
			_TopPlace = top;
			OnInitParentPanel(initState: true);
		}

		public override void OnInitParentPanel(bool initState)
		{
			if (_TopPlace == null)
				return;
			SetTopPanel(new OSDToolbar(OwnerAppWindow));
			SetBottomPanel(new OSDChannelInfo(OwnerAppWindow, false));
		}

		public override void OnDoneParentPanel()
		{
			SetTopPanel(null);
			SetBottomPanel(null);
			_Owner = null;
			_TopPlace = null;
			_BottomPlace = null;
		}

		// A shown volume or zoom OSD stays (its keys and focus with it) and shows the new value.
		public override void ShowVolume()
		{
			if (!(_BottomPanel is OSDVolume))
				SetBottomPanel(new OSDVolume(OwnerAppWindow));
		}

		public override void ShowZoom()
		{
			if (_BottomPanel is OSDZoom)
				_BottomPanel.UpdateInformation();
			else
				SetBottomPanel(new OSDZoom(OwnerAppWindow));
		}

		// The equalizer over the video (its OK or BACK closes it).
		public override void ShowEqualizarPanel()
		{
			SetBottomPanel(null);
			if (_BottomPlace == null)
				return;
			_EqualizerPanel = new EqualizerPanel(OwnerAppWindow, EqualizerPanel.EEqLayoutMode.OsdVideo);
			_BottomPlace.Content = _EqualizerPanel.CreateView4(g_EqualizerMaxHeightKoof);
			_EqualizerPanel.AfterCreate();
			OnChangeMode?.Invoke();
		}

		// The equalizer over the video takes at most this share of the height.
		const double g_EqualizerMaxHeightKoof = 0.6;

		// The timeshift bar on or off; on, it shows in the channel info.
		public override void ShowTimeshift(bool v)
		{
			ChannelInfoTimeShiftModel.DoChangeTimeShiftVisible(v);
			if (v && _BottomPanel == null && _EqualizerPanel == null)
				SetBottomPanel(new OSDChannelInfo(OwnerAppWindow, false));
		}

		// The bottom place emptied (a recording shows in the video's own record row).
		public override void ToNoneOrRecordMode()
		{
			SetBottomPanel(null);
		}

		// A volume or zoom swipe ended: the channel info comes back.
		public override void AfterSwipe()
		{
			if (_BottomPanel is OSDVolume || _BottomPanel is OSDZoom)
				SetBottomPanel(new OSDChannelInfo(OwnerAppWindow, false));
		}

		// The shown panel closes itself: the bottom place is emptied.
		public override void IOSDPanelOwner_Close()
		{
			SetBottomPanel(null);
		}

		public override bool OsdOnKeypress(UICKeyEventArgs args, ref bool ProcessByGui)
		{
			return _BottomPanel != null && _BottomPanel.OsdOnKeypress(args, ref ProcessByGui);
		}

		public override void OnTimer()
		{
			if (_TopPanel != null)
				_TopPanel.OnTimer();
			if (_BottomPanel != null)
				_BottomPanel.OnTimer();
		}

		public override void DoClockViewSetPercent(int percent)
		{
			if (_ClockView != null)
				_ClockView.SetPercent(percent);
		}

		public override void DoClockViewSetTrafficValue(long speed)
		{
			if (_ClockView != null)
				_ClockView.SetTrafficValue(speed);
		}

		public override void OnLeftMenuVisibleChanged(bool visible)
		{
			_LeftMenuVisible = visible;
			LeftMenuVisibleChanged?.Invoke(visible);
		}

		// The OSD's place in the window keeps out of the OS's safe area (as the layout computed it).
		public override void ApplySafeArea()
		{
			var pl = OwnerAppWindow.PanelsLayout as PanelsLayoutManagerForms;
			if (pl != null)
				pl._OsdParentPanel.Padding = FTVDisplayState.OsdSafeAreaPadding;
		}

		// The panels are built for the orientation: they are made again.
		public override void OnRotate()
		{
			if (_TopPlace == null)
				return;
			SetTopPanel(new OSDToolbar(OwnerAppWindow));
			if (_BottomPanel is OSDChannelInfo)
				SetBottomPanel(new OSDChannelInfo(OwnerAppWindow, false));
		}

		void Main_OnSetChannelOrFile(Channel channel, string fname, ESetChildChannelMode mode)
		{
			CPC.PlatformDepended.Sync.UIRunAsync(() =>
			{
				if (_BottomPanel != null)
					_BottomPanel.UpdateInformation();
			});
		}

		void SetTopPanel(BaseUITopPanel panel)
		{
			if (_TopPanel != null)
				_TopPanel.OnDestroy();
			_TopPanel = panel;
			if (_TopPlace == null)
				return;
			_TopPlace.Content = panel == null ? null : panel.CreateView();
			if (panel != null)
				panel.AfterCreate();
		}

		void SetBottomPanel(BaseUIBottomPanel panel)
		{
			if (_EqualizerPanel != null)
			{
				_EqualizerPanel.OnDestroy();
				_EqualizerPanel = null;
			}
			if (_BottomPanel != null)
				_BottomPanel.OnDestroy();
			_BottomPanel = panel;
			if (_BottomPlace != null)
			{
				_BottomPlace.Content = panel == null ? null : panel.CreateView();
				if (panel != null)
					panel.AfterCreate();
			}
			OnChangeMode?.Invoke();
		}
	}
}
