namespace UIC.PlatformDepended
{
    // What the platform does for the display.
    public abstract class IDisplayPlatformApi
    {
        // Recomputes the font sizes and dimensions from the platform's display.
        public abstract void UpdateFontSize();

        // The OSD's alpha 0..255.
        public abstract int GetCurrentOsdTransparency();

        // The OS's safe area (cut-outs, bars) and like parameters; a platform without them (Windows) has nothing to set.
        public virtual void SetupSafeAreaAndOtherOSParams()
        {
        }

        // The platform may correct the display format found from the device's idiom; by default it is kept.
        public virtual void UpdateDisplayFormat(ref EDisplayFormat format)
        {
        }

        // Keeps the screen from dimming or sleeping while on; a platform that can do it overrides this.
        public virtual void KeepScreenOn(bool on)
        {
        }
    }
}
