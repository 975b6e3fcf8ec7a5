namespace UIC.PlatformDepended
{
    // The UI framework's conversions.
    public abstract class IFrameworkFunctions
    {
        // The engine's bitmap subtitle as the platform's image (an SKBitmap).
        public abstract object ConvertNativeBitmapToPlatform(BaseEngine.BitmapSubtitlesParams p);
    }
}
