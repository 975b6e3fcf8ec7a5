using UIC.AppWindows;

namespace UIC.OSD.ChannelInfo.Indicators
{
    // An indicator of the channel info (audio tracks, subtitles ...): shown when IsItRequiredToShow says so
    // and the row has room for it (bAllowForVisible); a tap runs OnClick.
    public abstract class IndicatorBase
    {
        // What the indicators decide their visibility on: the current playback's tracks.
        public class UpdateVisibleParams
        {
            public int AudioTracksCount;
            public int SubtitlesTracksCount;
        }

        protected IIndicatorButton _Button;
        protected bool _bLastVisibleState;
        protected IIndicatorButtonFactory _Factory;
        object _Parent;

        public bool IsVisible2 { get; set; }
        public bool bAllowForVisible = true;

        public IIndicatorButton Button => _Button;
        public AppWindow OwnerAppWindow => _Factory.GetOwnerUicWindow();

        public IndicatorBase(object parent, IIndicatorButtonFactory f)
        {
            _Parent = parent;
            _Factory = f;
        }

        public virtual void Create(object p)
        {
            _Button = _Factory.CreateIndicatorButton(p, this);
        }

        public virtual void UpdateVisible2(UpdateVisibleParams p)
        {
            IsVisible2 = bAllowForVisible && IsItRequiredToShow(p);
            if (IsVisible2 != _bLastVisibleState)
            {
                _bLastVisibleState = IsVisible2;
                if (_Button != null)
                    _Button.UpdateLogoImageAndVisible();
            }
        }

        public abstract string GetResourceID();
        public abstract void OnClick();
        protected abstract bool IsItRequiredToShow(UpdateVisibleParams p);
    }
}
