using BaseEngine;
using CPC.Engines;
using CPC.Engines.ProgEngine;
using CPC.Engines.SystemPlayers;
using CPC.Engines.SystemPlayers.MediaPlayerPlus;

namespace CPC
{
    public static partial class PlatformDepended
    {
        // The platform's maker of playback engines (on Windows Win32PlaybackEnginesCreator).
        public static IPlaybackEnginesCreator EnginesCreator;

        // Makes the playback engines a platform has; the base makes none (the platform overrides what it has).
        public abstract class IPlaybackEnginesCreator
        {
            public virtual IBaseEngine Engines_CreatePlaybackEngine(GraphID graphID, EPlaybackEngineType way, ref string error)
            {
                return null;
            }

            public virtual BaseUIPlayerImplementation IMediaPlayerPlusOwner_CreatePlayerImplementation(MediaPlayerOwnerForEngine owner)
            {
                return null;
            }

            public virtual IUIPlayerForProgEngineManager CreatePlayerForProgEngineManager(ProgDvbGraph en, IEnginePlatformApi api)
            {
                return null;
            }

            // The DVB engine's library is there.
            public bool IsProgEngineLoaded()
            {
                return IEnginePlatformApi.g_EnginePlatformApi != null && IEnginePlatformApi.g_EnginePlatformApi.IsPossible();
            }
        }
    }
}
