using BaseEngine;
using CPC.Engines;
using Xamarin.Forms;

namespace UIC.OSD.ChannelInfo
{
    // The channel logo of the channel info: the current channel's logo (or its type's image) on the logo view.
    public class ChannelInfoLogoModel
    {
        Image _LogoView;

        public ChannelInfoLogoModel(Image logoView)
        {
            _LogoView = logoView;
        }

        public void OnChannelChange()
        {
            if (_LogoView == null)
                return;
            BaseTypes.ChannelID cid = CurrentChannelStore.UI_GetCurrent_ChannelID(GraphID.Current());
            ChList.Node node = cid.IsEmpty() ? null : ChList.ChannelList._m.FindChannel(cid);
            _LogoView.Source = node == null ? null : PriroRel.Code.ChListImages.UpdateLogoImage(node);
        }

        public void OnDestroy()
        {
            _LogoView = null;
        }
    }
}
