namespace BaseEngine
{
    // A subtitle bitmap: its place as fractions of the video (left, top, right, bottom), the platform's bitmap,
    // and ext when it adds to the bitmaps shown rather than replacing them.
    public class BitmapSubtitlesParams
    {
        public float Left;
        public float Top;
        public float Right;
        public float Bottom;
        public bool ext;
        public object FrameworkBitmap;
    }
}
