namespace UIC.AppWindows
{
    // What a page or panel is opened with: its sub-mode (which menu), the channel to set, the graph of a context
    // menu, a second parameter, the animation.
    public class MenuPanelInitParams
    {
        public EMenuMode MenuMode = EMenuMode.NONE;
        public bool BoolParam = false;
        public CPC.Engines.SetChannelParams _SetChannelParams = null;
        public BaseEngine.GraphID GraphID;
        public object TagForResultOrSecondParam = null;
        public AnimationManager.EEffect AnimationEffect = AnimationManager.EEffect.none;

        public MenuPanelInitParams()
        {
        }

        public MenuPanelInitParams(EMenuMode mode)
        {
            MenuMode = mode;
        }
    }
}
