using BaseTypes;

namespace BaseEngine.VideoSurface
{
    // The kinds of video surface a player draws on: any (the window picks), a native surface,
    // LibVLC's view, or none (the player shows its own element).
    public enum EVideoSurfaceType
    {
        Any,
        Native,
        VLC,
        NullTexture,
    }

    // A video surface as the window sees it: who draws on it, its kind, and where the video goes.
    public interface ICrossPlatformVideoSurface
    {
        void SetMySurfaceEventsReceiver(IVideoSurfaceEvents receiver);
        IVideoSurfaceEvents GetMySurfaceEventsReceiver();
        EVideoSurfaceType GetSurfaceType();
        void MyLayout2(VideoSurfaceLayoutParams p);
        void BeforeDestroy();
    }

    // The player drawing on a surface, as the surface calls it.
    public interface IVideoSurfaceEvents
    {
        void ISourceEvents_Init(VideoSurfaceWrapper surface, string debugStr);
        void ISourceEvents_Destroy();
        bool ISourceEvents_IsRecreateSurfaceEveryTime();
        void ISourceEvents_PossibleFirstFrame();
    }

    // Where the video goes in its window, in pixels, and the zooms that gave it.
    public class VideoSurfaceLayoutParams
    {
        public int LeftPx;
        public int TopPx;
        public int WidthPx;
        public int HeightPx;
        public int ShiftX;
        public int ShiftY;
        public float UiZoom;
        public float ChannelZoom;
        public Ratio Ratio;
        public bool bForceUpdate;
        public bool bNeedToForegroundInWPF;
    }
}
