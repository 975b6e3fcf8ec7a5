using CPC.Customization;
using CPC.Engines.ProgEngine;

namespace TALSALIA.UIC.LifeCycle
{
    // The program's life cycle with the DVB engine: OnStart starts the engine once and reads the channels (channels.txt in the data folder); OnResume marks the program running again.
    public class TalsaliaMainLifeCycle : global::UIC.LifeCycle.MainLifeCycle
    {
        private bool _bEngineStarted;

        // The program runs in front (after OnResume).
        public bool bResumed { get; private set; }

        public virtual void OnStart()
        {
            if (_bEngineStarted)
                return;
            var api = IEnginePlatformApi.g_EnginePlatformApi;
            if (api == null || !GlobalCPC.IsProgDVBEnginePossible)
                return;
            _bEngineStarted = true;
            string configPath = CPC.PlatformDepended.FileSystem?.GetDefaultAppDataFolder()?.GetPath() ?? "";
            api.EnAPI_Preinit(true, configPath, false, false, false, 0, "", true, false);
            api.EnAPI_Start(false);
            ChList.ChannelList._m.Load(System.IO.Path.Combine(configPath, "channels.txt"));
        }

        public virtual void OnResume()
        {
            bResumed = true;
        }
    }
}
