using System;
using System.IO;
using BaseEngine;

namespace CPC.Engines.ProgEngine
{
    // The program's side of the engine bridge: the main window for the engine, and the engine's preinit before it is started.
    public class DirectEngineApiBackApiOwner : IDirectEngineApiBackApiOwner
    {
        private bool _bPreinited;

        public IntPtr GetMainWinHandleForEngineStart()
        {
            return CPC.PlatformDepended.Application?.GetMainWinHandleForEngineStart() ?? IntPtr.Zero;
        }

        // The engine's config goes in the app's data folder, the parent of the logs folder.
        public void PreinitIfNeed(string logPath, ELogMode logMode)
        {
            if (_bPreinited || IEnginePlatformApi.g_EnginePlatformApi == null)
                return;
            _bPreinited = true;
            IEnginePlatformApi.g_EnginePlatformApi.EnAPI_Preinit(true, Path.GetDirectoryName(logPath), false, false, false, 0, "", true, false);
        }
    }
}
