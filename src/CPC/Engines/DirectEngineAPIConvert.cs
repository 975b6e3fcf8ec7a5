/*
 * Two helpers copy engine-owned string pointers into managed strings, and three sequential-layout
 * structs give the byte layout the native engine writes into. For the structs, field order, field
 * sizes and the one-byte bools decide every offset. Reordering or retyping one field therefore
 * shifts each field after it and misreads the data. A zero pointer gives null from either helper
 * rather than an empty string.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace CPC.Engines
{
    // Strings the engine returns: UTF-16 (most) or UTF-8 (the scanner's), NUL-terminated.
    public static class DirectEngineAPIConvert
    {
        public static string MyPtrToString(IntPtr p)
        {
            // PtrToStringUni reads UTF-16 up to the first two-byte NUL.
            return p == IntPtr.Zero ? null : Marshal.PtrToStringUni(p);
        }

        public static string MyPtrToStringUTF(IntPtr p)
        {
            if (p == IntPtr.Zero)
                return null;
            // Scans for the terminating zero byte; for the bytes 61 62 00, len ends at 2, so two
            // bytes are copied and the NUL is left out. A first byte of zero gives len 0 and an
            // empty string.
            int len = 0;
            while (Marshal.ReadByte(p, len) != 0)
                len++;
            byte[] bytes = new byte[len];
            // The bytes are copied into a managed array because Encoding.UTF8.GetString decodes
            // arrays, not pointers.
            Marshal.Copy(p, bytes, 0, len);
            return Encoding.UTF8.GetString(bytes);
        }
    }

    // The structs the engine fills for CPAPI_GetAllState2, CPAPI_GetTimeShiftState and CPAPI_GetErrorMessageText.
    [StructLayout(LayoutKind.Sequential)]
    public struct NativeGraphPlaybackInfo
    {
        public int TunerType;
        public int m_SignalInfo_LevelOrBufferingPercent;
        public int m_SignalInfo_LevelMDecibelOrMinus;
        public int m_SignalInfo_QualityOrMinus;
        public int m_SignalInfo_bSignalLockedOrMinus;
        public int m_SignalInfo_bSignalPresentOrMinus;
        /// <summary>
        /// I1 marshals the bool as one byte; without it the default four-byte BOOL would move every
        /// later field.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)] public bool m_SignalInfo_bErrorMessagePresent;
        /// <summary>
        /// The long follows a one-byte bool, so default packing pads before it; that padding must
        /// match the native struct.
        /// </summary>
        public long m_SignalInfo_TrafficCounter;
        public int m_SignalInfo_NetworkStatus;
        public long m_SignalInfo_DroppedTraffic;
        public int m_SignalInfo_TrafficSpeedCurrent;
        public int m_SignalInfo_TrafficSpeedMiddle;
        public int m_DVB_SNR;
        public int m_DVB_BER;
        public int m_DVB_MIN_SNR;
        public int m_SignalInfo_Peers;
        [MarshalAs(UnmanagedType.I1)] public bool bIsPaused;
        [MarshalAs(UnmanagedType.I1)] public bool bIsCrypted2;
        [MarshalAs(UnmanagedType.I1)] public bool bNoKey;
        [MarshalAs(UnmanagedType.I1)] public bool IsMoreOneStream;
        public int EnginePlayBackMode;
        [MarshalAs(UnmanagedType.I1)] public bool bIsTS;
        public int VideoType;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct NativeTimeShiftStatus
    {
        public long m_UtcBeginTime;
        public long m_UtcEndTime;
        public long m_UtcViewTime;
        public long m_UtcRecordTime;
        public long m_UtcStartRecordTime;
        public long m_UtcEngineStartTime;
        public long m_UtcProviderStartTime;
        public int m_BufferUsedInPercent;
        public int m_Generation;
        public int m_PlaybackType;
    }

    /// <summary>
    /// CharSet.Unicode makes the ByValTStr field UTF-16, an inline 2048-byte buffer in the struct.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct NativeGetErrorText
    {
        /// <summary>
        /// The text is read up to its first NUL within the 1024 characters.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)] public string m_ErrorText;
    }
}
