using BaseTypes;

namespace CPC.Engines
{
    // The playback engines a graph can be played by.
    public enum EPlaybackEngineType
    {
        DirectShow,
        LIBVLC,
        MS_MediaPlayer,
        ChromecastProgTV,
        ChromecastVVOne,
    }

    // The names the playback modes are shown with.
    public static class PlaybackModesConsts
    {
        public const string MediaPlayerName = "Windows Media Player";
    }

    // How a build drives the engine (flags).
    [System.Flags]
    public enum EEngineCustomMode
    {
        None = 0,
        // The engine's settings are given again each time a graph is initialised.
        ReinitSettingsEveryInitGraph = 1,
    }

    // The engines' customization of the build: a ratio forced on every video (none by default), the engine modes.
    public class CpcEnginesCustomManager
    {
        public static CpcEnginesCustomManager Current = new CpcEnginesCustomManager();

        public static EEngineCustomMode EngineModeMask = EEngineCustomMode.None;

        public virtual Ratio GetForceRatio()
        {
            return Ratio.Unknow();
        }
    }

    // What a channel is to be set with: its node in the channel list and whether it opens in a new graph.
    public class SetChannelParams
    {
        public ChList.Node Node;
        public bool bNewGraph;

        public SetChannelParams(ChList.Node node, bool newGraph)
        {
            Node = node;
            bNewGraph = newGraph;
        }
    }
}
