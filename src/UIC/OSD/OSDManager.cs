using System;
using UIC.AppWindows;
using UIC.Helpers;
using UIC.OSD.Timeshift;

namespace UIC.OSD
{
    // The on-screen displays of a window as the core sees them (AppWindow.OSD): the platform's manager
    // (PriroRel.OSD.OSDManagerForms) derives from it and makes the panels (channel info, volume, zoom, toolbar).
    public abstract class OSDManager
    {
        public AppWindow OwnerAppWindow { get; }

        // The timeshift window of the current playback, for the timeshift bar and swipes.
        public TimeShiftTimeWindow TimeShiftTimeWindow { get; } = new TimeShiftTimeWindow();

        protected OSDManager(AppWindow w)
        {
            OwnerAppWindow = w;
        }

        // The left menu's visibility as last reported, and its change.
        public abstract bool LeftMenuVisible_LastValue { get; }
        public abstract event Action<bool> LeftMenuVisibleChanged;
        public abstract void OnLeftMenuVisibleChanged(bool visible);

        // The shown panel changed.
        public abstract event Action OnChangeMode;

        // Keys go first to the shown panel; true when it took the key.
        public abstract bool OsdOnKeypress(UICKeyEventArgs args, ref bool ProcessByGui);
        public abstract void OnTimer();

        // No panel, or only subtitles, is shown.
        public abstract bool IsNoneOrSubtitles { get; }

        public abstract void ShowVolume();
        public abstract void ShowZoom();
        public abstract void ShowEqualizarPanel();
        public abstract void ShowTimeshift(bool v);
        public abstract void ToNoneOrRecordMode();
        public abstract void IOSDPanelOwner_Close();
        public abstract void AfterSwipe();

        // A value on the window's clock (a percent, a traffic speed); -1 gives the time back.
        public abstract void DoClockViewSetPercent(int percent);
        public abstract void DoClockViewSetTrafficValue(long value);

        public abstract void OnInitParentPanel(bool initState);
        public abstract void OnDoneParentPanel();
        public abstract void ApplySafeArea();
        public abstract void OnRotate();
    }
}
