using System;
using BaseTypes;

namespace CPC.Scheduler
{
    // The kinds of scheduler task: record a channel, remind of it, play a local file.
    public enum EType
    {
        Record,
        Reminder,
        LocalFile,
    }

    // A scheduler task: what, on which channel (or file), when (UTC) and for how long; the result of its last run (below 0: an error).
    public class SchedulerItem
    {
        public EType m_Type;
        public ChannelID m_ChannelID;
        public DateTime m_UtcStartTime;
        public TimeSpan m_Duration;
        public int m_LastExecuteResult;

        public DateTime UtcEndTime { get { return m_UtcStartTime + m_Duration; } }
    }
}
