using System;
using System.Collections.Generic;

namespace CPC.Scheduler
{
    // The scheduler's tasks: added, removed, listed by start time. A change is told by SchedulerProcessor.
    public class CPCScheduler
    {
        public static CPCScheduler _m = new CPCScheduler();

        private readonly List<SchedulerItem> _Items = new List<SchedulerItem>();

        // The tasks by start time (a copy; never null).
        public List<SchedulerItem> GetList()
        {
            lock (_Items)
            {
                var list = new List<SchedulerItem>(_Items);
                list.Sort((a, b) => a.m_UtcStartTime.CompareTo(b.m_UtcStartTime));
                return list;
            }
        }

        public void Add(SchedulerItem item)
        {
            lock (_Items)
                _Items.Add(item);
            SchedulerProcessor.DoUpdateSchedulerList();
        }

        public void Remove(SchedulerItem item)
        {
            lock (_Items)
                _Items.Remove(item);
            SchedulerProcessor.DoUpdateSchedulerList();
        }
    }

    // Runs the scheduler's tasks; tells when the list of tasks changed.
    public static class SchedulerProcessor
    {
        public static event EventHandler OnUpdateSchedulerList;

        public static void DoUpdateSchedulerList()
        {
            OnUpdateSchedulerList?.Invoke(null, EventArgs.Empty);
        }
    }
}
