/*
 * Nearly every row of the channel info has its own group of setters for text, visibility or
 * colour. UICChannelInfoModel calls them from OnSetChannel and again, for the EPG, record and
 * chart rows, from OnTimer, so an implementation gets the same values many times.
 */
namespace UIC.OSD.ChannelInfo
{
    // The views of the channel info as its model (UICChannelInfoModel) fills them; the platform implements it
    // (PriroRel.OSD.ChannelInfo.ChannelInfoViews).
    public interface IUICChannelInfoView
    {
        /// <summary>
        /// The model passes an empty caption when there is no channel, and bLongCaptionMode is true
        /// above 30 characters.
        /// </summary>
        void SetChannelCaptionText(string caption, bool bLongCaptionMode);

        void SetTransponderInfoText(string txt);
        void SetTransponderInfoVisible(bool visible);

        /// <summary>
        /// isError is true while GraphStatus.LastError has text; otherwise the row shows the
        /// format, as in "1920x1080 25 fps".
        /// </summary>
        void SetChFormatOrErrorColor(bool isError);
        void SetChFormatOrErrorText(string txt);
        void SetChFormatOrErrorVisible(bool visible);

        void SetNetworkStateOrHintText(string txt);
        void SetNetworkStateOrHintTextOrHideIfEmpty(string txt);
        void SetNetworkStateOrHintVisible(bool visible);

        void SetRecordInfoVisible(bool v);
        void SetRecordFileNameTextAndHideIfEmpty(string txt);

        bool IsCurrentEpgVisible();
        void SetCurrentEpgCaptionTextAndHideIfEmpty(string s);
        void SetCurrentEpgDesctiptionTextAndHideIfEmpty(string s);
        /// <summary>
        /// The model asks for 1 line and a forced hide on small screens; otherwise it asks for 2
        /// lines, still hidden while the error state holds.
        /// </summary>
        void SetCurrentEpgDesctiptionMaxLines(int maxLines, bool bForceHide);

        void SetEpgDurationFrameVisible(bool v);
        /// <summary>
        /// The model passes "" and 0 when there is no current event; otherwise a 0..100 share and
        /// text such as "18 min".
        /// </summary>
        void SetEpgDurationOrHide(string durationStr, int durationPercent);

        void SetEpgNextTextsOrHide(string next, string nextAfterNext);
        void SetEpgNextMaxLines(int maxLines);

        void SetVisibleGraphChart(bool b);
        void RefreshGraphChart();
    }
}
