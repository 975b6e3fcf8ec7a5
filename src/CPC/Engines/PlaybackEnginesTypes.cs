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

    // The engines' customization of the build: a ratio forced on every video (none by default).
    public class CpcEnginesCustomManager
    {
        public static CpcEnginesCustomManager Current = new CpcEnginesCustomManager();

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
