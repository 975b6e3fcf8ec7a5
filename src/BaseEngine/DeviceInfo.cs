namespace BaseEngine
{
    // A tuner device of the engine.
    public class DeviceInfo
    {
        // The attributes the engine checks of a device.
        public enum EAttributes
        {
        }
    }
}
