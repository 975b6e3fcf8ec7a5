namespace UIC.PlatformDepended
{
    // The platform's services, set by the platform at start.
    public static class API
    {
        public static IDisplayPlatformApi DisplayPlatformApi;
    }
}
