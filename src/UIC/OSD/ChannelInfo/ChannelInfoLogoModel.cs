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
            BaseTypes.Channel ch = CurrentChannelStore.UI_GetCurrent_Channel(GraphID.Current());
            _LogoView.Source = ch == null ? null : PriroRel.Code.ChListImages.UpdateLogoImage(new ChList.Node(ChList.Node.EType.tChannel, ch.m_Caption, ch));
        }

        public void OnDestroy()
        {
            _LogoView = null;
        }
    }
}
