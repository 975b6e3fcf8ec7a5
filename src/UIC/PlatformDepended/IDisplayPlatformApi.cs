namespace UIC.PlatformDepended
{
    // What the platform does for the display.
    public abstract class IDisplayPlatformApi
    {
        // Recomputes the font sizes and dimensions from the platform's display.
        public abstract void UpdateFontSize();
    }
}
