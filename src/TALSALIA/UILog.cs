namespace TALSALIA
{
    // The UI's log under its older name: CPC.UILog.
    public static class UILog
    {
        public static void Log(string text)
        {
            CPC.UILog.Log(text);
        }
    }

    // The platform's services under their older name: CPC.PlatformDepended's.
    public static class PlatformDepended
    {
        public static CPC.PlatformDepended.ISync Sync => CPC.PlatformDepended.Sync;
    }
}
