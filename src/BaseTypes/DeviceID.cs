namespace BaseTypes
{
    // The id of a tuner device, as the engine numbers it.
    public struct DeviceID
    {
        public uint All;
    }
}
