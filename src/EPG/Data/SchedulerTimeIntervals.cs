using System.Collections.Generic;
using BaseTypes;
using CPC.Scheduler;

namespace EPG.Data
{
    // A channel's record and reminder tasks (from the scheduler), to mark the EPG events they cover.
    public class SchedulerTimeIntervals
    {
        private List<SchedulerItem> _Items = new List<SchedulerItem>();

        // Takes the scheduler's tasks of these channels.
        public void UpdateRecordIntervals(List<ChannelID> channels)
        {
            _Items = CPCScheduler._m.GetList().FindAll(it => channels.Exists(id => id.CompareIDes(it.m_ChannelID) == 0));
        }

        public bool IsRecordTask(EpgEvent ev)
        {
            return IsTask(ev, EType.Record);
        }

        public bool IsReminderTask(EpgEvent ev)
        {
            return IsTask(ev, EType.Reminder);
        }

        // A task of the kind overlaps the event.
        private bool IsTask(EpgEvent ev, EType type)
        {
            return ev != null && _Items.Exists(it => it.m_Type == type && it.m_UtcStartTime < ev.UtcEndTimeAsDT && it.UtcEndTime > ev.UtcTimeAsDT);
        }
    }
}
