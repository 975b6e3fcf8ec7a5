using System;
using BaseTypes;
using EPG.Data;
using UIC.AppWindows;

namespace UIC.Epg
{
    // The model of an EPG events list: the language of the texts, the selected event, and the clicks on
    // events, which its owner (the page or panel showing the list) handles.
    public class EpgListModel
    {
        // Where a click came from: mouse, keys, long touch, right button.
        public enum EClickSource
        {
            CLICK,
            CTRLCLICK,
            OK_KEY,
            CTRLOK_KEY,
            LongTouch,
            Right_Button,
        }

        public AppWindow OwnerAppWindow { get; }
        public LanguageID LanguageID = LanguageID.Default();

        public EpgEvent SelectedEvent { get; private set; }

        public event Action<EpgEvent> OnSelectEvent;
        public event Action<EpgEvent, EClickSource> OnEventClick;

        public EpgListModel(AppWindow w)
        {
            OwnerAppWindow = w;
        }

        public void OnSelect(EpgEvent ev)
        {
            SelectedEvent = ev;
            if (OnSelectEvent != null)
                OnSelectEvent(ev);
        }

        public void OnEpgEventClick(EpgEvent ev, EClickSource source)
        {
            if (ev == null)
                return;
            SelectedEvent = ev;
            if (OnEventClick != null)
                OnEventClick(ev, source);
        }
    }
}
