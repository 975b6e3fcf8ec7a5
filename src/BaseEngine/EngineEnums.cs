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

    public enum ENetworkConnectionStatus
    {
    }

    public enum EPlaybackType
    {
    }
}
