namespace CPC.Customization
{
    // The vendor's addresses this build shows (set at start by WPFLoading).
    public static class StartUrls
    {
        // The page with the program's updates.
        public static string MeldaTra_Com_Update = "";
        public static string RemoveAdsPage = "";
        public static string EMail = "";
    }
}
