namespace UIC.UIElementModels.LongList
{
    // How the cells of a channel list are laid out (logo, caption, description ...).
    public class ChListLayoutCreatorParams
    {
        public ChannelItemBaseModel.EMode Mode;

        public ChListLayoutCreatorParams(ChannelItemBaseModel.EMode mode)
        {
            Mode = mode;
        }
    }
}
