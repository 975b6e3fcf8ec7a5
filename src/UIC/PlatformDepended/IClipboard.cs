namespace UIC.PlatformDepended
{
    // The platform's clipboard (on Windows WpfClipboard).
    public abstract class IClipboard
    {
    }
}
