using System;
using System.Collections.Generic;
using UIC.AppWindows;
using UIC.OSD.ChannelInfo.Indicators;

namespace UIC.OSD.ChannelInfo
{
    // The row of indicator buttons of the channel info (audio tracks, subtitles; pause, back to TV): creates them through the
    // platform's factory, shows those needed, and hides from the last ones those the row has no room for.
    public class UICIndicatorsManager
    {
        [Flags]
        public enum EButtons
        {
            None = 0,
            Audio = 1,
            Subtitile = 2,
            PlaybackPause = 4,
            TVUnzap = 8,
            Default = Audio | Subtitile,
        }

        // The radio shares the window with a list (radio on top): its buttons row takes the way back to TV
        // (or the pause of a playback) instead of the usual indicators.
        public static bool IsNeedSplitMode(AppWindow w)
        {
            return w.VideoPanelManager != null && w.VideoPanelManager.VideoPanelMode == EVideoPanelMode.RadioTopContentPanel;
        }

        protected bool _SmallButtonsMode;
        protected List<IBaseForButtonAndDiv> _AllButtons = new List<IBaseForButtonAndDiv>();
        protected List<IndicatorBase> _Indicators = new List<IndicatorBase>();

        protected IIndicatorButtonFactory _Factory;
        protected object _Parent;
        protected object _TimeShiftModel;
        protected UICChannelInfoModel _Model;
        protected bool _bInOsdChannelInfo;
        protected double _Spacing;

        double _LastZoneWidth = -1;
        IndicatorBase.UpdateVisibleParams _LastParams = new IndicatorBase.UpdateVisibleParams();

        public void Init(IIndicatorButtonFactory f, object parent, object timeShiftModel, UICChannelInfoModel model,
            bool inOsdChannelInfo, bool smallButtons, double spacing, EButtons eButtons)
        {
            _Factory = f;
            _Parent = parent;
            _TimeShiftModel = timeShiftModel;
            _Model = model;
            _bInOsdChannelInfo = inOsdChannelInfo;
            _SmallButtonsMode = smallButtons;
            _Spacing = spacing;

            if ((eButtons & EButtons.Audio) != 0)
                AddIndicator(new IndicatorTracks(parent, f, true));
            if ((eButtons & EButtons.Subtitile) != 0)
                AddIndicator(new IndicatorTracks(parent, f, false));
            if ((eButtons & EButtons.PlaybackPause) != 0)
                AddIndicator(new IndicatorPlaybackPause(parent, f));
            if ((eButtons & EButtons.TVUnzap) != 0)
                AddIndicator(new IndicatorTVUnzap(parent, f));
        }

        protected void AddIndicator(IndicatorBase ib)
        {
            ib.Create(_Parent);
            _Indicators.Add(ib);
            if (ib.Button != null)
                _AllButtons.Add(ib.Button);
        }

        // New track information of the playback: each indicator decides again.
        public void UpdateVisible(IndicatorBase.UpdateVisibleParams p)
        {
            _LastParams = p;
            foreach (IndicatorBase ib in _Indicators)
                ib.UpdateVisible2(p);
            if (_LastZoneWidth >= 0)
                UpdateVisibleOfButtons(_LastZoneWidth);
        }

        // The zone's width: the indicators in order take their width while it lasts; the rest hide.
        public void UpdateVisibleOfButtons(double zoneWidth)
        {
            _LastZoneWidth = zoneWidth;
            double rest = zoneWidth;
            foreach (IndicatorBase ib in _Indicators)
            {
                double w = ib.Button == null ? 0 : ib.Button.GetWidth() + _Spacing;
                bool bFits = rest >= w;
                ib.bAllowForVisible = bFits;
                ib.UpdateVisible2(_LastParams);
                if (ib.IsVisible2)
                    rest -= w;
            }
        }
    }
}
