using BaseEngine;
using CPC.Engines;
using PriroRel.MyViews;
using UIC;
using Xamarin.Forms;

namespace PriroRel.PlaybackUI
{
    // The TV playback panel: the video panel with the graph's subtitles (text or bitmaps from the engine) over its video.
    internal class TvPlaybackPanel : SimpleTvPlaybackPanel
    {
        private SubtitlesView _SubtitlesView;

        internal TvPlaybackPanel(UIC.AppWindows.AppWindow o) : base(o)
        {
        }

        protected override void CreateSubtitlesViewPanelIfNeed(GraphID graphID)
        {
            _SubtitlesView = new SubtitlesView();
            _SubtitlesView.InputTransparent = true;
            FrameworkConverter.GridAdd(_RootLayout, _SubtitlesView, 0, 0);
            StaticEngineEvents.TextSubtitles += OnTextSubtitles;
            StaticEngineEvents.BitmapSubtitles += OnBitmapSubtitles;
        }

        public SubtitlesView SubtitlesView { get { return _SubtitlesView; } }

        // The subtitles of this panel's graph (the main panel: of the current graph).
        private bool IsMyGraph(GraphID graphID)
        {
            GraphID my = GetGraphID();
            if (graphID.Equals(my))
                return true;
            if (!my.IsCurrent)
                return false;
            Graph current = Main.GetCurrentGraph();
            return graphID.IsCurrent || (current != null && current.ID.Equals(graphID));
        }

        private void OnTextSubtitles(GraphID graphID, string text)
        {
            if (!IsMyGraph(graphID))
                return;
            CPC.PlatformDepended.Sync.UIRunAsync(() => _SubtitlesView?.SetLines3(0, text ?? ""));
        }

        private void OnBitmapSubtitles(GraphID graphID, BitmapSubtitlesParams p)
        {
            if (!IsMyGraph(graphID))
                return;
            CPC.PlatformDepended.Sync.UIRunAsync(() => _SubtitlesView?.UpdateBitmap(p));
        }

        // The subtitles cover the video's rectangle in the panel.
        public override void SubtitlesLayoutPxl(int lpx, int tpx, int wpx, int hpx, double panelWidthDp, double panelHeightDp)
        {
            if (_SubtitlesView == null)
                return;
            double l = DisplayState.PixelsToDip(lpx);
            double t = DisplayState.PixelsToDip(tpx);
            _SubtitlesView.Margin = new Thickness(l, t, panelWidthDp - l - DisplayState.PixelsToDip(wpx), panelHeightDp - t - DisplayState.PixelsToDip(hpx));
        }

        public override void DoneEvents()
        {
            StaticEngineEvents.TextSubtitles -= OnTextSubtitles;
            StaticEngineEvents.BitmapSubtitles -= OnBitmapSubtitles;
            base.DoneEvents();
        }

        public override void Destroy()
        {
            base.Destroy();
            _SubtitlesView?.OnDestroy();
            _SubtitlesView = null;
        }
    }

    // The radio playback panel: the video panel (a radio stream may carry a picture), no subtitles.
    internal class RadioPlaybackPanel : SimpleTvPlaybackPanel
    {
        internal RadioPlaybackPanel(UIC.AppWindows.AppWindow o) : base(o)
        {
        }
    }
}
