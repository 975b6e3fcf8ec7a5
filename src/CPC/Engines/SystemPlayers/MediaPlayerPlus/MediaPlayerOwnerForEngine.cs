using BaseEngine;
using BaseEngine.VideoSurface;
using CPC.Engines.ProgEngine;

namespace CPC.Engines.SystemPlayers.MediaPlayerPlus
{
    // The owner of a system player that plays for the DVB engine (its "media player plus" mode): the player's state goes to the engine
    // (buffering percent, or -1 when it plays) and to GraphStatus.
    public class MediaPlayerOwnerForEngine : ISystemPlayerImpOwner
    {
        public IVideoSurfaceEvents ISystemPlayerImpOwner_GetVideoPanelOfPlayer()
        {
            return null;
        }

        public void ISystemPlayerImpOwner_SetState(bool fromPlayer, ENetworkConnectionStatus status, int bufferingPercent)
        {
            if (status == ENetworkConnectionStatus.Buffering || status == ENetworkConnectionStatus.Ready)
                IEnginePlatformApi.g_EnginePlatformApi?.EnAPI_MediaPlayerPlusPlayState(status == ENetworkConnectionStatus.Ready ? -1 : bufferingPercent);
            GraphStatus.SetStatus(status);
        }

        public void ISystemPlayerImpOwner_SetErrorFromProvider(TextErrorMsg error)
        {
            GraphStatus.SetError(error);
        }
    }
}
