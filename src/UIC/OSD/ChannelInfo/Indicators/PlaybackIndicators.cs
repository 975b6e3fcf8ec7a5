/*
 * Two buttons for the channel info's indicator row, each giving IndicatorBase its image key, its
 * visibility rule and its tap action.
 */
using BaseEngine;
using CPC.Engines;
using UIC.AppWindows;

namespace UIC.OSD.ChannelInfo.Indicators
{
    // Pause/play of the current playback.
    public class IndicatorPlaybackPause : IndicatorBase
    {
        public IndicatorPlaybackPause(object parent, IIndicatorButtonFactory f) : base(parent, f)
        {
        }

        public override string GetResourceID()
        {
            return "toolbar_pause";
        }

        protected override bool IsItRequiredToShow(UpdateVisibleParams p)
        {
            // This button is shown while a current graph exists, whatever the track counts are.
            return Main.GetCurrentGraph() != null;
        }

        public override void OnClick()
        {
            GraphID gid = GraphID.Current();
            // Without an engine for the graph, the tap does nothing.
            IBaseEngine e = Main.Engines.GetEngineByIDOrCurrent(gid);
            if (e != null)
                e.Engine_Pause(gid);
        }
    }

    // Back from the radio to the TV panel.
    public class IndicatorTVUnzap : IndicatorBase
    {
        public IndicatorTVUnzap(object parent, IIndicatorButtonFactory f) : base(parent, f)
        {
        }

        public override string GetResourceID()
        {
            return "toolbar_tv";
        }

        protected override bool IsItRequiredToShow(UpdateVisibleParams p)
        {
            // IsItRequiredToShow is always true, so UpdateVisible2 makes bAllowForVisible alone
            // decide whether this button shows.
            return true;
        }

        public override void OnClick()
        {
            // OwnerAppWindow is the window given by the factory passed to the constructor.
            OwnerAppWindow.IUIMainApi_SwitchMode(ELeftPanelMode.Unknown, EVideoPanelMode.TvContentPanel);
        }
    }
}
