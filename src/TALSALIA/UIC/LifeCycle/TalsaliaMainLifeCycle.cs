using System;
using CPC.Customization;
using CPC.Engines.ProgEngine;

namespace TALSALIA.UIC.LifeCycle
{
    // The program's life cycle with the DVB engine: OnStart starts the engine once (through Main), reads the channels
    // (channels.txt in the data folder) and starts the one-second tick; OnResume marks the program running again.
    public class TalsaliaMainLifeCycle : global::UIC.LifeCycle.MainLifeCycle
    {
        private bool _bEngineStarted;
        private System.Threading.Timer _Tick;

        // The program runs in front (after OnResume).
        public bool bResumed { get; private set; }

        public virtual void OnStart()
        {
            if (_Tick == null)
                _Tick = new System.Threading.Timer(OnTick, null, 1000, 1000);
            if (_bEngineStarted)
                return;
            var api = IEnginePlatformApi.g_EnginePlatformApi;
            if (api == null || !GlobalCPC.IsProgDVBEnginePossible)
                return;
            _bEngineStarted = true;
            string configPath = CPC.PlatformDepended.FileSystem?.GetDefaultAppDataFolder()?.GetPath() ?? "";
            CPC.Engines.Main.StartProgEngine(configPath);
            ChList.ChannelList._m.Load(System.IO.Path.Combine(configPath, "channels.txt"));
        }

        // The tick: the engine's state poll, then the main window's OSD on the UI thread; an error is logged, never thrown.
        void OnTick(object state)
        {
            Logged(() =>
            {
                string criticalMessage = null;
                CPC.Engines.Main.UpdatePlaybackInfo(ref criticalMessage);
                CPC.PlatformDepended.Sync.UIRunAsync(() => Logged(() => global::UIC.AppWindows.AppWindowsManager.MainWindow?.OSD?.OnTimer()));
            });
        }

        static void Logged(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                CPC.UILog.Log("Tick: " + e);
            }
        }

        public virtual void OnResume()
        {
            bResumed = true;
        }
    }
}
