namespace BaseEngine
{
    // Enums of the engine API: the values are the engine's numbers, passed through as ints.

    public enum ESetChildChannelMode
    {
        NormalUserInput = 0,
    }

    public enum EApplicationState
    {
    }

    public enum EModuleListType
    {
        Devices = 0,
    }

    public enum EScannerMode
    {
    }

    public enum EVideoRenderCaps
    {
    }

    public enum EDiseq12PositionerCmd
    {
    }

    // The state of a playback's connection (the engine's and the system players' states).
    public enum ENetworkConnectionStatus
    {
        Ok,
        Empty,
        Starting,
        Opening,
        Preparing,
        Buffering,
        Ready,
        Playing,
        MissingRequest,
        UnsupportedContent,
        FastError,
        ErrAll,
        ErrTvCodecIsNotSupported,
    }

    // How the playback moves in time: live, live with unknown span, or seekable.
    public enum EPlaybackType
    {
        Live,
        UnknownLive,
        Seek,
    }
}
