namespace UIC
{
    // The device's display, from small to large (compared with <).
    public enum EDisplayFormat
    {
        Phone,
        Iphone6p,
        Tablet,
        TV,
        Tv = TV,
        TV_16_9,
        Desktop
    }
}
