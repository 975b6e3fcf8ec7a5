namespace BaseTypes
{
    // The way a channel is played (which player); the engine's numbers.
    public enum EPlayerWay
    {
        ProgPlayer,
        LibVlcPlayer,
        WebPlayer,
    }

    // The video's coding format; the engine's numbers.
    public enum EVideoFormatType
    {
    }

    // A channel's kind: TV or radio (TYPE_TV is TV under its other name).
    public enum EChannelType
    {
        TV,
        TYPE_RADIO,
        TYPE_TV = TV,
    }
}
