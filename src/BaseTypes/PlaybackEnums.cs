namespace BaseTypes
{
    // The way a channel is played (which player); the engine's numbers.
    public enum EPlayerWay
    {
    }

    // The video's coding format; the engine's numbers.
    public enum EVideoFormatType
    {
    }
}
