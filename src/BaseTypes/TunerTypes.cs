namespace BaseTypes
{
    // The kind of tuner a playback comes from: the engine's numbers.
    public enum ETunerType : byte
    {
        Online,
    }

    public static class TunerTypes
    {
        // The engine's tuner number as an ETunerType.
        public static ETunerType FromOldIfNeed(byte type)
        {
            return (ETunerType)type;
        }

        // A network (online) source, not a tuner.
        public static bool IsNet(ETunerType type)
        {
            return type == ETunerType.Online;
        }
    }
}
