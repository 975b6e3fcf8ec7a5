/*
 * Builds the bindable data of one channel row from a channel-list node. The constructor stores the
 * node and layout parameters and at once fills the current-event fields, so a new model already
 * has its description and progress. UpdateCurrentEvent can be called again to refresh them: it
 * reads the EPG main storage under the event list's lock, then raises property-changed for both
 * fields. Attribute marks come from AttrImagesHelper, which yields only the marks the node has.
 */
using System;
using BaseTypes;
using EPG.Data;
using UIC.DataSourcesHelpers;
using UIC.UIElementModels;
using UIC.UIElementModels.LongList;

namespace UIC
{
    // The model of a channel cell: the node's caption, the current event (DescriptionText) and its
    // progress, the attribute images (favourite); the platforms' cells derive from it.
    public class ChannelItemBaseModel : ListItemModelBase
    {
        public enum EMode
        {
            SmallLogoWithCaptionAndDescription,
            SmallLogoWithCaption,
            SmallLogoOnly,
            LargeLogoOnly,
            GridLogoAndCaption,
        }

        // The attribute marks of a node, in order: the index-th present one, or None.
        public class AttrImagesHelper
        {
            public UIImages.EAttrImage GetAttrImg(int index, ChList.Node n)
            {
                // Counts through the yielded marks. For a favourite node, index 0 gives Favorite
                // and index 1 gives None, because at most one mark can be yielded.
                int i = 0;
                foreach (UIImages.EAttrImage a in GetAttrImages(n))
                {
                    if (i++ == index)
                        return a;
                }
                return UIImages.EAttrImage.None;
            }

            static System.Collections.Generic.IEnumerable<UIImages.EAttrImage> GetAttrImages(ChList.Node n)
            {
                // A null node yields nothing, so every index gives None.
                if (n == null)
                    yield break;
                if (n.bFavorite) yield return UIImages.EAttrImage.Favorite;
            }
        }

        // The lines a caption may take in the current layout.
        public static int g_CurrentMaxLines = 1;

        protected ChList.Node _Node;
        protected ChListLayoutCreatorParams _LayoutParams;
        protected AttrImagesHelper _AttrImagesHelper = new AttrImagesHelper();
        protected bool _bGuideProgressPresent;
        int _ProgressValue;
        string _DescriptionText;

        public ChannelItemBaseModel(ChListLayoutCreatorParams lc, ChList.Node n, IListItemModelBaseOwner owner) : base(owner)
        {
            _LayoutParams = lc;
            _Node = n;
            UpdateCurrentEvent();
        }

        public ChList.Node Node => _Node;

        /// <summary>
        /// Gives "" rather than null for a missing node, so GetTextForWidth always returns text to
        /// measure.
        /// </summary>
        public string Caption => _Node == null ? "" : _Node.Caption;
        public string DescriptionText => _DescriptionText;
        public int ProgressValue => _ProgressValue;

        public double FontSize => Dimentions.ChList_CaptionFont;
        public double DescriptionFontSize => Dimentions.ChList_DescriptionFont;

        public override string GetTextForWidth()
        {
            return Caption;
        }

        // The current event of the node's channel: its caption and progress (none without EPG).
        public void UpdateCurrentEvent()
        {
            // Reset first, so a row with no channel, no EPG or no event at this time shows no
            // description and progress 0, not the previous event's values.
            _DescriptionText = null;
            _bGuideProgressPresent = false;
            _ProgressValue = 0;
            Channel ch = _Node == null ? null : _Node.Channel as Channel;
            if (ch != null)
            {
                EpgChannel ec = EPG.EpgInstance.MainStorage.FindGlobal(ch.m_ID);
                EpgEventList list = ec == null ? null : ec.Events;
                if (list != null)
                {
                    DateTime utcNow = DateTime.UtcNow;
                    // The lookup and the read of the event stay inside one lock on csEvents, so
                    // the index found still refers to the same list when it is used.
                    lock (list.csEvents)
                    {
                        int i = list.unsafeFindEventForTime(utcNow);
                        // A negative index (no event covers now) or one past the end leaves the
                        // reset values in place.
                        if (i >= 0 && i < list.Events.Count)
                        {
                            EpgEvent ev = list.Events[i];
                            _DescriptionText = TvChannelsDS.GetEventCaptionForList(ev, ev.GetDefaultEpgText(LanguageID.Default()));
                            string left;
                            // Progress comes from the event's start, end and the current time; the
                            // time-left output is discarded.
                            UIC.OSD.ChannelInfo.UICChannelInfoModel.GetProgress(ev.UtcTimeAsDT, ev.UtcEndTimeAsDT, utcNow, out _ProgressValue, out left);
                            _bGuideProgressPresent = true;
                        }
                    }
                }
            }
            // Raised on every refresh, even when the values did not change.
            OnPropertyChanged(nameof(DescriptionText));
            OnPropertyChanged(nameof(ProgressValue));
        }
    }
}
