using System;
using BaseTypes;
using EPG.Data;
using UIC.Epg;
using Xamarin.Forms;

namespace EPG
{
    // A list of a channel's EPG events, as the EPG panels use it.
    public interface IEpgListView
    {
        object GetViewObject();
        EpgEvent GetCurrentEvent();
        DateTime GetMarkerUtcTimeOrMin();
        bool GotoUtcTime(DateTime utc, bool isFocus, bool nearIsGood);
        void DoNow();
        void DoRequestFocus();
        void UpdateShowDescription(bool isNeedDescription);
        void UpdateSchedulerList();
        void UpdateLanguageID();
        void SetUIKeyEvent(IUIKeyEvent ev);
        void SetRequestFocusOnToolBar(PriroRel.SimpleEventHandler ev);
        void OnBeforeDestroyView();
        void OnAfterDestroyView();
    }

    // The base of the EPG events lists: the model (its channel's events, its clicks), the channel's record and reminder tasks
    // (_RecordInterval, made here), and "now": the list refreshed, then the running event.
    public abstract class BaseEpgEventsListView
    {
        // The settings of the EPG lists.
        public static class EpgGridSettings
        {
            public static bool ShowDescription = true;
        }

        protected EpgListModel _Model;
        public SchedulerTimeIntervals _RecordInterval = new SchedulerTimeIntervals();
        // Asked to give the focus to the toolbar (the list's back key).
        public PriroRel.SimpleEventHandler _OnSwichToToolBar;

        // No events: the list shows the one "No EPG events" row.
        protected bool _bNoEventsMode;

        protected BaseEpgEventsListView(EpgListModel model)
        {
            _Model = model;
        }

        // The events shown: the current channel's.
        public EpgChannel CurrentEpgChannel { get { return EpgInstance.MainStorage.CurrentEpgChannel; } }

        // An event of the channel's archive (it can be played back).
        public bool IsArchive(EpgEvent ev)
        {
            return ev != null && ev.m_bArchive;
        }

        // The caption of an event in a list: a day header's text, else the start time (local) and the name.
        public static string GetEventCaptionForList(EpgEvent ev, EpgEventText text)
        {
            if (ev == null)
                return "";
            string name = text != null ? text.Name : "";
            return ev.IsFakeEventForDayHeader ? name : ev.UtcTimeAsDT.ToLocalTime().ToString("HH:mm") + " " + name;
        }

        public void DoNow()
        {
            RefreshList();
            GotoUtcTime(DateTime.UtcNow, false, true);
        }

        public abstract View OnCreate(bool isNeedDayHeaders, bool isNeedDescription);
        protected abstract void RefreshList();
        public abstract object GetViewObject();
        public abstract EpgEvent GetCurrentEvent();
        public abstract DateTime GetMarkerUtcTimeOrMin();
        public abstract bool GotoUtcTime(DateTime utc, bool isFocus, bool nearIsGood);
        public abstract void DoRequestFocus();
        public abstract void UpdateShowDescription(bool isNeedDescription);
        public abstract void UpdateSchedulerList();
        public abstract void UpdateLanguageID();
        public abstract void SetUIKeyEvent(IUIKeyEvent ev);
        public abstract void SetRequestFocusOnToolBar(PriroRel.SimpleEventHandler ev);
        public abstract void OnBeforeDestroyView();
        public abstract void OnAfterDestroyView();
    }
}
