using Xamarin.Forms;

namespace PriroRel.PlaybackUI
{
    // A black cover over the video: setting a channel shows it (the last picture of the previous channel is hidden),
    // the new channel's player being inited takes it off.
    internal class HidePrevChannelPictureManager
    {
        private Grid _Cover;

        public HidePrevChannelPictureManager(out View cover)
        {
            _Cover = new Grid { BackgroundColor = JalneRia.MyColors.Black, IsVisible = false, InputTransparent = true };
            cover = _Cover;
        }

        public bool IsCoverVisible { get { return _Cover != null && _Cover.IsVisible; } }

        public void OnSetChannel()
        {
            if (_Cover != null)
                _Cover.IsVisible = true;
        }

        public void OnInitPlayer()
        {
            if (_Cover != null)
                _Cover.IsVisible = false;
        }

        public void Destroy()
        {
            _Cover = null;
        }
    }
}
