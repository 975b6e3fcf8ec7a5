namespace BaseTypes
{
    // The kind of tuner a playback comes from: the engine's numbers.
    public enum ETunerType : byte
    {
    }

    public static class TunerTypes
    {
        // The engine's tuner number as an ETunerType.
        public static ETunerType FromOldIfNeed(byte type)
        {
            return (ETunerType)type;
        }
    }
}
