using System;
using System.Collections.Generic;
using BaseTypes;

namespace EPG.Data
{
    // An EPG event: its time (UTC seconds since 1970), its texts by language, whether it is in the channel's archive.
    // A fake event stands for a day's header in a list.
    public class EpgEvent
    {
        private static readonly DateTime _Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public int UtcTimeSec;
        public int UtcEndTimeSec;
        public bool m_bArchive;
        public Dictionary<string, EpgEventText> Texts = new Dictionary<string, EpgEventText>();

        public bool IsFakeEventForDayHeader { get; private set; }

        public DateTime UtcTimeAsDT { get { return _Epoch.AddSeconds(UtcTimeSec); } }
        public DateTime UtcEndTimeAsDT { get { return _Epoch.AddSeconds(UtcEndTimeSec); } }

        public EpgEvent()
        {
        }

        public EpgEvent(DateTime utcStart, DateTime utcEnd, string name, string description)
        {
            UtcTimeSec = DataTime2Seconds(utcStart);
            UtcEndTimeSec = DataTime2Seconds(utcEnd);
            Texts[""] = new EpgEventText(name, description);
        }

        public static int DataTime2Seconds(DateTime utc)
        {
            return (int)(utc.ToUniversalTime() - _Epoch).TotalSeconds;
        }

        public static EpgEvent CreateFakeEventForDayHeader(string header)
        {
            var ev = new EpgEvent { IsFakeEventForDayHeader = true };
            ev.Texts[""] = new EpgEventText(header, "");
            return ev;
        }

        // The text in the language, else the default one, else the first there is.
        public EpgEventText GetDefaultEpgText(LanguageID lng)
        {
            EpgEventText t;
            if (lng != null && lng.Code != null && Texts.TryGetValue(lng.Code, out t))
                return t;
            if (Texts.TryGetValue("", out t))
                return t;
            foreach (EpgEventText any in Texts.Values)
                return any;
            return new EpgEventText("", "");
        }
    }

    // A channel's events by time; whoever reads or changes Events holds lock (csEvents).
    public class EpgEventList
    {
        public List<EpgEvent> Events = new List<EpgEvent>();
        public readonly object csEvents = new object();

        // The index of the event running at a time, or -1 (the list is not locked: the caller's list).
        public int unsafeFindEventForTime(DateTime utc)
        {
            int sec = EpgEvent.DataTime2Seconds(utc);
            return Events.FindIndex(e => sec >= e.UtcTimeSec && sec < e.UtcEndTimeSec);
        }

        // Adds an event in its place by start time; an event of the same start is replaced.
        public void AddOrReplace(EpgEvent ev)
        {
            lock (csEvents)
            {
                int i = Events.FindIndex(e => e.UtcTimeSec >= ev.UtcTimeSec);
                if (i < 0)
                    Events.Add(ev);
                else if (Events[i].UtcTimeSec == ev.UtcTimeSec)
                    Events[i] = ev;
                else
                    Events.Insert(i, ev);
            }
        }
    }

    // The EPG of a channel: the channel and its events.
    public class EpgChannel
    {
        public Channel OrigenalChannel;
        public EpgEventList Events = new EpgEventList();

        public EpgChannel(Channel channel)
        {
            OrigenalChannel = channel;
        }

        // The events the lists show: the EPG's, among which the archive's (m_bArchive) are the timeline that can be played back.
        public EpgEventList GetEventsOrArchiveTimeline()
        {
            return Events;
        }
    }
}
