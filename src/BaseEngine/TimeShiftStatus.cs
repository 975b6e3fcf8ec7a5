using System;

namespace BaseEngine
{
    // The time-shift state of the playback: the times it spans and how full its buffer is.
    public class TimeShiftStatus
    {
        public DateTime m_UtcBeginTime;
        public DateTime m_UtcEndTime;
        public DateTime m_UtcViewTime;
        public DateTime m_UtcRecordTime;
        public DateTime m_UtcStartRecordTime;
        public DateTime m_UtcEngineStartTime;
        public DateTime m_UtcProviderStartTime;
        public int m_BufferUsedPercent;
        public int m_Generation;
        public EPlaybackType m_Type;
    }
}
