using BaseEngine.VideoSurface;

namespace BaseEngine
{
    // A video window as a player engine calls it: the engine connects (the window makes a surface of the kind asked,
    // or takes the engine's own view), disconnects, and asks for its surface again.
    public interface IVideoWindowController
    {
        void IVideoWindowController_OnPlayerEngineConnect(EVideoSurfaceType type, IVideoSurfaceEvents receiver);
        void IVideoWindowController_OnPlayerEngineConnect_AddView(object formsView, ICrossPlatformVideoSurface api);
        void IVideoWindowController_OnPlayerEngineDisconnect();
        void IVideoWindowController_OnPlayerEngineDisconnect_RemoveView(object formsView);
        void IVideoWindowController_RequestRecreateOfSurface();
        VideoSurfaceWrapper IVideoWindowController_RequestResendOfSurface();
    }
}
