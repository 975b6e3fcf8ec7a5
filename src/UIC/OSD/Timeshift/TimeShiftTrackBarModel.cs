using System;
using UIC.AppWindows;

namespace UIC.OSD.Timeshift
{
    // The model of the timeshift bar: maps times of the window (OSD.TimeShiftTimeWindow) to x in the bar
    // (frame from _HorPadding to width - _HorPadding - 1) and back; a press and moves choose a time, the
    // release seeks there.
    public class TimeShiftTrackBarModel
    {
        ITimeShiftTrackBarView _View;
        AppWindow _OwnerAppWindow;
        bool _bChannelInfoMode;

        public float _HorPadding = (float)(Dimentions.TsCursorTouchedHeight / 2);
        public float _VertPadding;

        public TimeShiftTrackBarModel(ITimeShiftTrackBarView view, AppWindow w, bool bChannelInfoMode)
        {
            _View = view;
            _OwnerAppWindow = w;
            _bChannelInfoMode = bChannelInfoMode;
        }

        TimeShiftTimeWindow Window => _OwnerAppWindow.OSD.TimeShiftTimeWindow;

        public bool bEnabled => Window.IsTimeshiftPressent;

        // x in the bar of a time; the frame's inner width is given.
        public float TimeToIntCursor(DateTime utc, float width)
        {
            return TimeToX(utc, width);
        }

        // x of an EPG event's edge; NaN without a window.
        public float TimeToIntMarker(DateTime utc, double width)
        {
            return TimeToX(utc, width);
        }

        float TimeToX(DateTime utc, double width)
        {
            TimeShiftTimeWindow.TimesSpanshot t = Window.GetTimes();
            if (t.UtcBeginTime == DateTime.MinValue || t.UtcEndTime <= t.UtcBeginTime)
                return float.NaN;
            double f = (utc - t.UtcBeginTime).TotalSeconds / (t.UtcEndTime - t.UtcBeginTime).TotalSeconds;
            return (float)(_HorPadding + f * width);
        }

        // The time at x of a bar fullWidth wide; MinValue without a window.
        DateTime XToTime(double x, double fullWidth)
        {
            TimeShiftTimeWindow.TimesSpanshot t = Window.GetTimes();
            if (t.UtcBeginTime == DateTime.MinValue || t.UtcEndTime <= t.UtcBeginTime)
                return DateTime.MinValue;
            double w = fullWidth - 2 * _HorPadding - 1;
            double f = w <= 0 ? 0 : (x - _HorPadding) / w;
            f = Math.Max(0, Math.Min(1, f));
            return t.UtcBeginTime + TimeSpan.FromTicks((long)((t.UtcEndTime - t.UtcBeginTime).Ticks * f));
        }

        public string GetToolTipText(double x, double fullWidth)
        {
            DateTime utc = XToTime(x, fullWidth);
            return utc == DateTime.MinValue ? null : utc.ToLocalTime().ToString("HH:mm:ss");
        }

        public void View_OnMouseDown(double x, double fullWidth)
        {
            DateTime utc = XToTime(x, fullWidth);
            if (utc == DateTime.MinValue)
                return;
            Window.SetTrackingTime(utc);
            _View.InvalidateFromModel();
        }

        public void View_OnMove(double x, double fullWidth)
        {
            if (!Window.IsTrakingMode)
                return;
            DateTime utc = XToTime(x, fullWidth);
            if (utc == DateTime.MinValue)
                return;
            Window.SetTrackingTime(utc);
            _View.InvalidateFromModel();
        }

        public void View_OnMouseUp(double x, double fullWidth, double height)
        {
            DateTime utc = XToTime(x, fullWidth);
            if (utc != DateTime.MinValue)
                Window.SetTrackingTime(utc);
            Window.FinishTracking();
            _View.InvalidateFromModel();
        }
    }
}
