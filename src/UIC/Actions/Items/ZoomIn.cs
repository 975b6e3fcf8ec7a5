/*
 * Reads and sets the zoom percent through Main.g_IVideoWindow and clamps each request to 50..200;
 * ActionsManager moves it by ZoomStep.
 */
using CPC.Engines;

namespace UIC.Actions.Items
{
    // The zoom (percent) of the main video window, Main.g_IVideoWindow; 100 while there is none.
    public static class ZoomIn
    {
        public const int ZoomMin = 50;
        public const int ZoomMax = 200;
        public const int ZoomStep = 5;

        public static int GetZoom()
        {
            IVideoWindow w = Main.g_IVideoWindow;
            return w == null ? 100 : w.IVideoWindow_GetZoom();
        }

        /// <summary>
        /// Clamps before applying, so 205 becomes 200 and 45 becomes 50; with no window the request
        /// is dropped.
        /// </summary>
        public static void SetZoom(int percent)
        {
            if (percent < ZoomMin) percent = ZoomMin;
            if (percent > ZoomMax) percent = ZoomMax;
            IVideoWindow w = Main.g_IVideoWindow;
            if (w != null)
                w.IVideoWindow_SetZoom(percent);
        }
    }
}
