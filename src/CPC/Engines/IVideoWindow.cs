using BaseTypes;

namespace CPC.Engines
{
    // The video window of the main playback (Main.g_IVideoWindow): its ratio, letterbox and zoom in percent.
    public interface IVideoWindow
    {
        void IVideoWindow_SetRatioManual(Ratio ratio);
        void IVideoWindow_LetterBox(ELetterBox lb);
        Ratio IVideoWindow_GetRatio();
        void IVideoWindow_SetZoom(int percent);
        int IVideoWindow_GetZoom();
    }
}
