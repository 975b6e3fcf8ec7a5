namespace BaseEngine
{
    // The time-shift of the HybridTV engine: whether its playback can pause, and whether its file is an old recording.
    // No HybridTV engine plays here, so neither.
    public class HybridTimeShift
    {
        public static HybridTimeShift _m = new HybridTimeShift();

        public bool IsPausePossible;
        public bool IsFileOld;
    }
}
