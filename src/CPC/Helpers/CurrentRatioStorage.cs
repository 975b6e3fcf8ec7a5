using BaseTypes;

namespace CPC.Helpers
{
    // The picture ratio of a video window: the one chosen from the menu wins over the channel's, which wins over the video's.
    // Value is X/Y, below 0 when unknown.
    public class CurrentRatioStorage
    {
        // Where a ratio came from, weakest first.
        public enum ERatioSource
        {
            fromVideo,
            fromChannel,
            FromMenuSelection,
        }

        private Ratio _Ratio = Ratio.Unknow();
        private ERatioSource _Source = ERatioSource.fromVideo;
        private ELetterBox _LetterBox = ELetterBox.no;

        public Ratio Ratio { get { return _Ratio; } }

        public float Value { get { return _Ratio.IsUnknow ? -1 : (float)_Ratio.X / _Ratio.Y; } }

        private Channel _Channel;

        // A new channel: its own ratio if it has one, else the video's will come. The same channel again keeps a ratio chosen from the menu.
        public void OnSetChannel(Channel ch)
        {
            bool same = ch != null && _Channel != null && ch.m_ID.CompareIDes(_Channel.m_ID) == 0;
            _Channel = ch;
            if (same && _Source == ERatioSource.FromMenuSelection)
                return;
            _Source = ERatioSource.fromVideo;
            _Ratio = Ratio.Unknow();
            if (ch != null && ch.m_Ratio != null && !ch.m_Ratio.IsUnknow)
            {
                _Ratio = ch.m_Ratio;
                _Source = ERatioSource.fromChannel;
            }
        }

        // A ratio from a source: kept unless a stronger source gave one (an unknown one keeps what there is).
        public void SetFromERatio2(Ratio ratio, ERatioSource source)
        {
            if (ratio == null || ratio.IsUnknow)
                return;
            if (source < _Source && !_Ratio.IsUnknow)
                return;
            _Ratio = ratio;
            _Source = source;
        }

        public void SetChannelLetterBox(ELetterBox lb)
        {
            _LetterBox = lb;
        }

        // The zoom the letterbox adds (none without one).
        public float CalculAddZoomFromLetterBox()
        {
            switch (_LetterBox)
            {
                default:
                    return 1;
            }
        }
    }
}
