namespace CPC.Engines
{
    // The sound of the playback.
    public class Audio
    {
        public static Audio _m = new Audio();

        public bool bMute;
    }
}
