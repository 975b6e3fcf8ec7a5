using BaseEngine;
using BaseTypes;

namespace CPC.Engines
{
    // The state of the current playback as the engine reports it: the signal, the tuner, pause, crypt and stream.
    public class GraphPlaybackInfo
    {
        // The state as last asked of the engine (Main.UpdatePlaybackInfo), or null.
        public static GraphPlaybackInfo LastValue;

        public class SignalInfo
        {
            public int m_LevelOrBufferingPercent;
            public int m_LevelMDecibelOrMinus2;
            public int m_QualityOrMinus;
            public int m_bSignalLockedOrMinus;
            public int m_bSignalPresentOrMinus;
            public bool m_bErrorMessagePresent;
            public long m_TrafficCounter;
            public ENetworkConnectionStatus m_NetworkStatus;
            public long m_DroppedTraffic;
            public int m_TrafficSpeedCurrent;
            public int m_TrafficSpeedMiddle;
            public int m_SNR;
            public int m_BER;
            public int m_MinSNR;
            public int m_Peers;
        }

        public SignalInfo Signal = new SignalInfo();
        public ETunerType TunerType;
        public bool bIsPaused2;
        public bool bIsCrypted2;
        public bool bNoKey;
        public bool IsMoreOneStream;
        public EPlayerWay EnginePlayBackMode;
        public bool bIsTS;
        public EVideoFormatType VideoType;
    }
}
