namespace BaseEngine
{
    // The engine's plugin menu items.
    public static class PluginMenuItem
    {
        // How many module dialogs are open now.
        public static int m_ShowWindowCounter;
    }
}
