using System;
using BaseEngine;
using BaseEngine.VideoSurface;
using BaseTypes;

namespace CPC.Engines.ProgEngine
{
    // The platform's UI side of a DVB graph (EnginesCreator.CreatePlayerForProgEngineManager makes it):
    // what the engine's graph asks of the platform's player, its pause, volume and equalizer.
    public interface IUIPlayerForProgEngineManager
    {
        bool IsPipSupported();
        void BeforeSetChannel(EPlayerWay mode, int setChannelID, Channel ch);
        void PlayUrl(int setChannelID, String url, bool froceStop);
        void SetSurface(VideoSurfaceWrapper s, string debugStr);
        void OnStopChannel();
        bool Engine_Pause(GraphID id);
        void Engine_StopBeforUseTimeShift();
        void SetVideoWindowController(IVideoWindowController ipi);
        void ChangePlaybackMode(int setChID, EPlayerWay mode);
        void SetVolume(float volumeLog, float volumeLine);
        // The engine's equalizer (engineApi) when its audio processor is there; isPossibleNow when it is on.
        IEqualizerImplementation Engine_GetEqualizer(bool force, out bool isPossibleNow, IEqualizerImplementation engineApi);
    }
}
