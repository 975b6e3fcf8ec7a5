using System;
using BaseEngine;
using BaseTypes;
using CPC.Engines;
using CPC.Loc;
using EPG.Data;
using UIC.Actions.Items;
using UIC.AppWindows;
using UIC.DataSourcesHelpers;
using UIC.OSD.ChannelInfo.Indicators;
using UIC.PopupDialogs;
using static UIC.PlatformDepended.API;

namespace UIC.OSD.ChannelInfo
{
    // The model of the channel info OSD: OnSetChannel fills the view (IUICChannelInfoView) from the current
    // channel, its EPG (now, next, after-next) and the graph's state (format or error, recording);
    // OnTimer keeps the progress and the record row current. The platform's model derives from it.
    public class UICChannelInfoModel
    {
        protected IUICChannelInfoView _View;
        AppWindow _OwnerAppWindow;

        public bool _bWorking = true;
        protected bool _bNeedNextEpgFrame = true;
        protected internal UICIndicatorsManager _IndicatorsManager;

        bool _bLastErrorState;
        public bool bLastErrorState => _bLastErrorState;

        // The error state changed: the timeshift bar shows or hides with it.
        public event Action<bool> UpdateTimeshiftVisibleAfterErrorChange;

        public AppWindow OwnerAppWindow => _OwnerAppWindow;

        public UICChannelInfoModel(IUICChannelInfoView v, AppWindow w)
        {
            _View = v;
            _OwnerAppWindow = w;
            GraphStatus.OnPlaybackStatusChanged += OnPlaybackStatusChanged;
        }

        // The phone style of the indicators: a row of their own under the info (mobile portrait).
        public static bool IsPhoneIndicatorMode(AppWindow w)
        {
            return w != null && w.DisplayState.IsMobilePortraitMode;
        }

        public virtual void AfterInit()
        {
            UpdateSizeMode();
            OnSetChannel();
        }

        public virtual void OnDestroy()
        {
            _bWorking = false;
            GraphStatus.OnPlaybackStatusChanged -= OnPlaybackStatusChanged;
        }

        public virtual void OnTimer()
        {
            if (!_bWorking)
                return;
            UpdateEpg();
            UpdateRecordRow();
            _View.RefreshGraphChart();
        }

        #region set channel

        public void OnSetChannel()
        {
            if (!_bWorking)
                return;

            Channel ch = CurrentChannelStore.UI_GetCurrent_Channel(GraphID.Current());
            string caption = ch == null ? "" : ch.m_Caption;
            _View.SetChannelCaptionText(caption, IsLongCaption(caption));

            LogoModel_OnSetChannel();

            Graph g = Main.GetCurrentGraph();
            UpdateErrorState(g);

            string transponder = ch == null ? null : ch.GetTransponderText();
            _View.SetTransponderInfoText(transponder);
            _View.SetTransponderInfoVisible(!string.IsNullOrEmpty(transponder));
            _View.SetVisibleGraphChart(true);

            _View.SetNetworkStateOrHintTextOrHideIfEmpty("");

            UpdateEpg();
            UpdateRecordRow();
            UpdateIndicators(g);
            UpdateNextEpgFrame();
        }

        static bool IsLongCaption(string caption)
        {
            return caption != null && caption.Length > 30;
        }

        static string GetFormatText(Graph g)
        {
            if (g == null)
                return "";
            MediaProperties mp = g.GetMediaProperties(false);
            if (mp == null || mp.m_Width <= 0 || mp.m_Height <= 0)
                return "";
            string s = mp.m_Width + "x" + mp.m_Height;
            if (!string.IsNullOrEmpty(mp.m_FrameRate))
                s += " " + mp.m_FrameRate + " fps";
            return s;
        }

        // The format line, or the playback's error (in the error colour) while there is one.
        void UpdateErrorState(Graph g)
        {
            string error = GraphStatus.LastError == null ? null : GraphStatus.LastError.Text;
            bool errorState = !string.IsNullOrEmpty(error);

            _View.SetChFormatOrErrorColor(errorState);
            _View.SetChFormatOrErrorText(errorState ? error : GetFormatText(g));
            _View.SetChFormatOrErrorVisible(true);
            SetErrorState(errorState);
        }

        // The playback's error comes or goes after the channel was set: the info follows.
        void OnPlaybackStatusChanged(ENetworkConnectionStatus status)
        {
            CPC.PlatformDepended.Sync.UIRunAsync(() =>
            {
                if (_bWorking)
                    UpdateErrorState(Main.GetCurrentGraph());
            });
        }

        void SetErrorState(bool errorState)
        {
            bool changed = errorState != _bLastErrorState;
            _bLastErrorState = errorState;
            UiUpdateViewsOnErrorState(errorState);
            if (changed && UpdateTimeshiftVisibleAfterErrorChange != null)
                UpdateTimeshiftVisibleAfterErrorChange(errorState);
        }

        #endregion

        #region EPG

        // Now (caption, description, progress, time left), next and after-next of the current channel.
        void UpdateEpg()
        {
            EpgEvent now = null, next = null, afterNext = null;
            EpgChannel ec = EPG.EpgInstance.MainStorage.FindGlobal(CurrentChannelStore.UI_GetCurrent_ChannelID(GraphID.Current()));
            EpgEventList list = ec == null ? null : ec.Events;
            DateTime utcNow = DateTime.UtcNow;
            if (list != null)
            {
                lock (list.csEvents)
                {
                    int i = list.unsafeFindEventForTime(utcNow);
                    if (i >= 0 && i < list.Events.Count)
                    {
                        now = list.Events[i];
                        if (i + 1 < list.Events.Count) next = list.Events[i + 1];
                        if (i + 2 < list.Events.Count) afterNext = list.Events[i + 2];
                    }
                }
            }

            if (now == null)
            {
                _View.SetCurrentEpgCaptionTextAndHideIfEmpty("");
                _View.SetCurrentEpgDesctiptionTextAndHideIfEmpty("");
                _View.SetEpgDurationOrHide("", 0);
                _View.SetEpgDurationFrameVisible(false);
            }
            else
            {
                EPG.EpgEventText t = now.GetDefaultEpgText(BaseTypes.LanguageID.Default());
                _View.SetCurrentEpgCaptionTextAndHideIfEmpty(TvChannelsDS.GetEventCaptionForList(now, t));
                _View.SetCurrentEpgDesctiptionTextAndHideIfEmpty(EPG.EpgFunctions.GetEventDesriptionForList(now, t));
                int percent;
                string left;
                GetProgress(now.UtcTimeAsDT, now.UtcEndTimeAsDT, utcNow, out percent, out left);
                _View.SetEpgDurationOrHide(left, percent);
                _View.SetEpgDurationFrameVisible(IsTimeShiftControlNoTrackingMode());
            }
            _View.SetEpgNextTextsOrHide(GetNextText(next), GetNextText(afterNext));
        }

        // The share of the event gone (0..100) and the time left ("18 min").
        public static void GetProgress(DateTime utcBegin, DateTime utcEnd, DateTime utcNow, out int percent, out string left)
        {
            double total = (utcEnd - utcBegin).TotalSeconds;
            double gone = (utcNow - utcBegin).TotalSeconds;
            percent = total <= 0 ? 0 : (int)Math.Max(0, Math.Min(100, gone * 100 / total));
            TimeSpan rest = utcEnd - utcNow;
            left = rest.TotalMinutes < 0 ? "" : ((int)Math.Ceiling(rest.TotalMinutes)).ToString() + " " + g.GetString("min");
        }

        static string GetNextText(EpgEvent ev)
        {
            if (ev == null)
                return "";
            string caption = TvChannelsDS.GetEventCaptionForList(ev, ev.GetDefaultEpgText(BaseTypes.LanguageID.Default()));
            if (string.IsNullOrEmpty(caption))
                return "";
            return ev.UtcTimeAsDT.ToLocalTime().ToString("HH:mm") + " " + caption;
        }

        #endregion

        #region record, indicators

        // The record row while the current graph records: the file's name.
        void UpdateRecordRow()
        {
            Graph g = Main.GetCurrentGraph();
            RecordProcessID id = g == null ? null : g.IsAnyRecordingInGraph();
            _View.SetRecordInfoVisible(id != null);
            if (id != null)
                _View.SetRecordFileNameTextAndHideIfEmpty(g.GetRecordFileName(id));
        }

        // A tap on the record size: the record's information dialog.
        public void RecordSize_Click()
        {
            ShowRecordProcessInfo(OwnerAppWindow);
        }

        // The information dialog of the current graph's recording, if it records.
        public static void ShowRecordProcessInfo(AppWindow wnd)
        {
            Graph g = Main.GetCurrentGraph();
            RecordProcessID id = g == null ? null : g.IsAnyRecordingInGraph();
            if (id == null)
                return;
            var dialogParams = new DialogParams(wnd);
            dialogParams.Tag = id;
            PlatformDialogs.PopupBaseUIElemetsDlg(EUIElementsDialogID.RecordProcessInfo, dialogParams);
        }

        // The indicators follow the playback's tracks (as its media properties count them).
        void UpdateIndicators(Graph g)
        {
            if (_IndicatorsManager == null)
                return;
            var p = new IndicatorBase.UpdateVisibleParams();
            MediaProperties mp = g == null ? null : g.GetMediaProperties(false);
            if (mp != null)
            {
                p.AudioTracksCount = mp.m_AudioStreams;
                p.SubtitlesTracksCount = mp.m_IsSubtitlesPresent ? 1 : 0;
            }
            _IndicatorsManager.UpdateVisible(p);
        }

        #endregion

        #region sizes

        // The number of lines by the window's size mode; the timeshift bar and the next-EPG frame follow.
        public void UpdateSizeMode()
        {
            bool bSmall = OwnerAppWindow.DisplayState.bForceAllScreenOnSmallScreen;
            _View.SetCurrentEpgDesctiptionMaxLines(bSmall ? 1 : 2, bSmall || _bLastErrorState);
            _View.SetEpgNextMaxLines(bSmall ? 1 : 2);
            UpdateTimeShiftSize();
            UpdateNextEpgFrame();
        }

        protected void RootView_SizeChanged()
        {
            if (!_bWorking)
                return;
            UpdateSizeMode();
        }

        // The next-EPG frame is wanted beside the info while the left menu is closed and the screen is wide.
        protected void UpdateNextEpgFrame()
        {
            bool leftMenu = OwnerAppWindow.OSD != null && OwnerAppWindow.OSD.LeftMenuVisible_LastValue;
            SetNextEpgFrameVisible(!leftMenu && !OwnerAppWindow.DisplayState.IsPortrait);
        }

        // A tap on an EPG line: the guide.
        protected void ShowEpgClick()
        {
            SwitchToGuide.ShowGuide(false);
        }

        // The timeshift moved to another event: the EPG lines follow.
        protected void OnChangedCurrentEpgEventByTimeshift()
        {
            if (_bWorking)
                UpdateEpg();
        }

        #endregion

        #region platform parts

        protected virtual void LogoModel_OnSetChannel() { }
        protected virtual bool IsTimeShiftControlNoTrackingMode() { return true; }
        protected virtual void UpdateTimeShiftSize() { }
        protected virtual void UiUpdateViewsOnErrorState(bool errorState) { }
        protected virtual void SetNextEpgFrameVisible(bool v)
        {
            _bNeedNextEpgFrame = v;
        }

        #endregion
    }
}
