using BaseEngine;
using BaseEngine.VideoSurface;

namespace CPC.Engines.SystemPlayers
{
    // The engine a system player's implementation reports to: its state, a provider's error, and who draws on the window's surface.
    public interface ISystemPlayerImpOwner
    {
        IVideoSurfaceEvents ISystemPlayerImpOwner_GetVideoPanelOfPlayer();
        void ISystemPlayerImpOwner_SetState(bool fromPlayer, ENetworkConnectionStatus status, int bufferingPercent);
        void ISystemPlayerImpOwner_SetErrorFromProvider(TextErrorMsg error);
    }
}
