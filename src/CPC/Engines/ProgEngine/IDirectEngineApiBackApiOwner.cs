using System;
using BaseEngine;

namespace CPC.Engines.ProgEngine
{
    // What the engine bridge asks of the program that created it.
    public interface IDirectEngineApiBackApiOwner
    {
        // The window the engine attaches to when it starts (IntPtr.Zero: none).
        IntPtr GetMainWinHandleForEngineStart();

        // Preinits the engine once, when it is used before it is started (to list or set codecs).
        void PreinitIfNeed(string logPath, ELogMode logMode);
    }
}
