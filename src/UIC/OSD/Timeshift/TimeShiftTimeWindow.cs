using System;
using BaseEngine;
using CPC.Engines;

namespace UIC.OSD.Timeshift
{
    // The timeshift window of the current playback (begin, end, viewed time, buffer) from the graph's
    // timeshift status, and the position a touch or swipe is choosing (tracking mode) until it seeks there.
    public class TimeShiftTimeWindow
    {
        public class TimesSpanshot
        {
            public DateTime UtcBeginTime = DateTime.MinValue;
            public DateTime UtcEndTime = DateTime.MinValue;
            public DateTime UtcCurrentTime = DateTime.MinValue;
            public float BufferLevel;
        }

        bool _bTrackingMode;
        DateTime _UtcTrackingTime;

        public bool IsTrakingMode => _bTrackingMode;

        public TimesSpanshot GetTimes()
        {
            var r = new TimesSpanshot();
            Graph g = Main.GetCurrentGraph();
            if (g == null)
                return r;
            TimeShiftStatus tss = g.GetTimeShiftStatus();
            if (tss == null)
                return r;
            r.UtcBeginTime = tss.m_UtcBeginTime;
            r.UtcEndTime = tss.m_UtcEndTime;
            r.UtcCurrentTime = _bTrackingMode ? _UtcTrackingTime : tss.m_UtcViewTime;
            r.BufferLevel = tss.m_BufferUsedPercent / 100f;
            return r;
        }

        public bool IsTimeshiftPressent
        {
            get
            {
                TimesSpanshot t = GetTimes();
                return t.UtcBeginTime != DateTime.MinValue && t.UtcEndTime > t.UtcBeginTime;
            }
        }

        // Tracking starts (or moves) at a time of the window.
        public void SetTrackingTime(DateTime utc)
        {
            _bTrackingMode = true;
            _UtcTrackingTime = utc;
        }

        // Tracking ends: the playback seeks to the chosen time.
        public void FinishTracking()
        {
            if (!_bTrackingMode)
                return;
            _bTrackingMode = false;
            SeekTo(_UtcTrackingTime);
        }

        public void SeekTo(DateTime utc)
        {
            TimesSpanshot t = GetTimes();
            Graph g = Main.GetCurrentGraph();
            if (g == null || t.UtcBeginTime == DateTime.MinValue)
                return;
            if (utc < t.UtcBeginTime) utc = t.UtcBeginTime;
            if (utc > t.UtcEndTime) utc = t.UtcEndTime;
            g.NavChangePosition(utc - t.UtcBeginTime, false);
        }

        // A swipe moved by a share of the screen's width (v); finish (true) seeks to the position reached.
        public void OnTimeshiftTouchPosition(bool finish, double v)
        {
            if (finish)
            {
                FinishTracking();
                return;
            }
            TimesSpanshot t = GetTimes();
            if (t.UtcBeginTime == DateTime.MinValue || t.UtcEndTime <= t.UtcBeginTime)
                return;
            DateTime from = _bTrackingMode ? _UtcTrackingTime : t.UtcCurrentTime;
            DateTime to = from + TimeSpan.FromTicks((long)((t.UtcEndTime - t.UtcBeginTime).Ticks * v));
            if (to < t.UtcBeginTime) to = t.UtcBeginTime;
            if (to > t.UtcEndTime) to = t.UtcEndTime;
            SetTrackingTime(to);
        }
    }
}
