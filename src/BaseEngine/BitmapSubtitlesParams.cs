namespace BaseEngine
{
    // A subtitle bitmap: its place as fractions of the video (left, top, right, bottom), the engine's bitmap and the platform's,
    // and ext when it adds to the bitmaps shown rather than replacing them.
    public class BitmapSubtitlesParams
    {
        public System.IntPtr NativeBitmap;
        public float Left;
        public float Top;
        public float Right;
        public float Bottom;
        public bool ext;
        public object FrameworkBitmap;
    }
}
