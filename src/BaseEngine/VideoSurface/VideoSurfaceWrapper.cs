using System;

namespace BaseEngine.VideoSurface
{
    // A surface the engine draws video on, by its native handle.
    public class VideoSurfaceWrapper
    {
        public IntPtr SurfaceHandleValue;
    }
}
