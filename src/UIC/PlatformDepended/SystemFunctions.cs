namespace UIC.PlatformDepended
{
    // The system's functions: sleep, power-off, open a URL.
    public abstract class SystemFunctions
    {
        public abstract void Sleep();
        public abstract void PowerOff(bool IsNeedDialog);
        public abstract void Hibernate();
        public abstract void NativeOpenURL(string uri);
    }
}
