/*
 * Creates the Windows playback engines and the UI-side player adapter used by the engine manager.
 * Engine creation asks the base creator first and falls back to the WPF media player or the
 * VLC-based engine only when the base returns null. The nested adapter sets up audio and video
 * colors when constructed and forwards pause, volume and equalizer queries to the global engine
 * API.
 */
using BaseEngine;
using CPC.Engines;
using CPC.Engines.ProgEngine;
using CPC.Engines.SystemPlayers.MediaPlayerPlus;
using PriroRel.PlaybackEngines;
using PriroRel.WPF.PlaybackEngines.MP;
using System;


namespace ProgDVBPlatformDependedCode
{
    class Win32PlaybackEnginesCreator : CPC.PlatformDepended.IPlaybackEnginesCreator
    {
        /// <summary>
        /// The base result wins; if it is null, MS_MediaPlayer and LIBVLC get a platform engine and
        /// every other type gives null.
        /// </summary>
        public override BaseEngine.IBaseEngine Engines_CreatePlaybackEngine(GraphID graphID, EPlaybackEngineType way, ref string error)
        {
            var engine = base.Engines_CreatePlaybackEngine(graphID, way, ref error);
            if (engine != null)
                return engine;
            
            // For any type other than DirectShow the graph ID is replaced with the media-player
            // graph ID. DirectShow keeps the caller's ID but matches neither branch below, so it
            // gives null.
            if (way != EPlaybackEngineType.DirectShow)
                graphID = GraphID.MediaPlayerGraphID();

            if (way == EPlaybackEngineType.MS_MediaPlayer)
                return new WpfMediaPlayerEngine(graphID);
            else if (way == EPlaybackEngineType.LIBVLC)
                return new LibVLCEngine( graphID);

            return null;
        }
        
        public override CPC.Engines.SystemPlayers.BaseUIPlayerImplementation IMediaPlayerPlusOwner_CreatePlayerImplementation(MediaPlayerOwnerForEngine owner)
        {
            return new WpfMediaPlayerImp(owner);
        }

        public class ProgDVBUIPlayerForProgEngineManager : CPC.Engines.ProgEngine.IUIPlayerForProgEngineManager
        {
            private ProgDvbGraph _ProgDvbGraph;

            /// <summary>
            /// Construction starts the audio controller with the stored volume, mute state and
            /// volume step, and applies color settings for the current graph.
            /// </summary>
            public ProgDVBUIPlayerForProgEngineManager(ProgDvbGraph en)
            {
                _ProgDvbGraph = en;

                CPC.Engines.Audio._m.OnStart(CPC.Engines.Settings.CpcEnginesOptions.Volume100, CPC.Engines.Settings.CpcEnginesOptions.Mute, UIC.Options.VolumeStep);
                UIC.Managers.VideoColorsController.SetupColorParameters(GraphID.Current());
            }

            #region ProgTVEngine uses

            public bool IsPipSupported()
            {
                return true;
            }

            public void BeforeSetChannel(BaseTypes.EPlayerWay mode, int setChannelID, BaseTypes.Channel ch)
            {

            }

            public void PlayUrl(int setChannelID, String url, bool froceStop)
            {
            }

            public void SetSurface(BaseEngine.VideoSurface.VideoSurfaceWrapper s, string debugStr)
            {
            }

            public void OnStopChannel()
            {

            }

            public bool Engine_Pause(GraphID id)
            {
                return EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper.EnAPI_Graph_Pause(id);
            }

            public void Engine_StopBeforUseTimeShift()
            {

            }

            public void SetVideoWindowController(IVideoWindowController ipi)
            {

            }

            public void ChangePlaybackMode(int setChID, BaseTypes.EPlayerWay mode)
            {

            }

            public void SetVolume(float volumeLog, float volumeLine)
            {
                // Only the linear volume is used, scaled to an integer percentage by truncation:
                // 0.75 gives 75 and 0.999 gives 99.
                IEnginePlatformApi.g_EnginePlatformApi.EnAPI_SetVolume_loc((int)(volumeLine * 100));
            }

            #endregion

            public BaseEngine.IEqualizerImplementation Engine_GetEqualizer(bool force, out bool isPossibleNow, BaseEngine.IEqualizerImplementation engineApi)
            {
                // Returns null only when the audio processor reports NotPresent; any other state
                // returns engineApi, but isPossibleNow is true only for IsPresent.
                var presentState = IEnginePlatformApi.g_EnginePlatformApi.EnAPI_AP_IsPressent();
                isPossibleNow = presentState == IEnginePlatformApi.EAPState.IsPresent;
                if (presentState == IEnginePlatformApi.EAPState.NotPresent)
                    return null;
                return engineApi;
            }

        }

        public override CPC.Engines.ProgEngine.IUIPlayerForProgEngineManager CreatePlayerForProgEngineManager(CPC.Engines.ProgEngine.ProgDvbGraph en, CPC.Engines.ProgEngine.IEnginePlatformApi api)
        {
            return new ProgDVBUIPlayerForProgEngineManager(en);
        }
    }
}
