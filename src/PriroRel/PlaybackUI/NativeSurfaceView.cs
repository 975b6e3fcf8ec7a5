/*
 * Serves as the video surface when the engine draws on the platform's own surface. The setters
 * only store the graph, window, parent-mode, fullscreen and layout values for other code to read.
 * The surface's lifecycle goes to one IVideoSurfaceEvents receiver: it gets Init as soon as it is
 * set and again on SoftRecreate (after a Destroy), and Destroy from DestoryOldSurface. The
 * after-create handlers run once, on the first SizeChanged.
 */
using System;
using BaseEngine;
using BaseEngine.VideoSurface;
using Xamarin.Forms;

namespace PriroRel.PlaybackUI
{
    // The video surface for players other than LibVLC (the engine draws on the platform's surface): it keeps what it is given
    // (the player's events, the graph, the window, the layout) and tells when it exists (its first size).
    internal class NativeSurfaceView : View, PriroRel.MyViews.INativeSurfaceView, ICrossPlatformVideoSurface
    {
        private EventHandler _AfterCreateSurface;
        private IVideoSurfaceEvents _Events;
        /// <summary>
        /// Set on the first SizeChanged and never cleared, so later resizes don't raise
        /// _AfterCreateSurface again.
        /// </summary>
        private bool _bInited;

        public GraphID GraphID;
        public PriroRel.FtvAppWindows.AppWindowForms AppWindowForms;
        public VideoSurfaceLayoutParams LastLayout;
        public bool bChaningParentMode;
        public bool bFullscreen;

        public NativeSurfaceView()
        {
            SizeChanged += NativeSurfaceView_SizeChanged;
        }

        private void NativeSurfaceView_SizeChanged(object sender, EventArgs e)
        {
            if (_bInited)
                return;
            _bInited = true;
            _AfterCreateSurface?.Invoke(this, EventArgs.Empty);
        }

        public ICrossPlatformVideoSurface GetAPI()
        {
            return this;
        }

        public VideoSurfaceWrapper ResendOfSurface()
        {
            // No wrapper is kept here, so callers always get null.
            return null;
        }

        public void SetAfterCreateSurface(EventHandler afterCreateSurface)
        {
            // Handlers add up with +=. Each one registered before the first size change runs then;
            // one added afterwards never runs.
            _AfterCreateSurface += afterCreateSurface;
        }

        public void SetAppWindowForms(PriroRel.FtvAppWindows.AppWindowForms appWindowForms)
        {
            AppWindowForms = appWindowForms;
        }

        public void SetChaningParentMode(bool cpm)
        {
            bChaningParentMode = cpm;
        }

        public void SetGraphID(GraphID graphID)
        {
            GraphID = graphID;
        }

        // A new surface for the same view: it is created again.
        public void SoftRecreate()
        {
            _Events?.ISourceEvents_Destroy();
            // Destroy comes first, then Init with a null surface, so the receiver sees a full
            // teardown and start; the reason string tells the two Init callers apart.
            _Events?.ISourceEvents_Init(null, "SoftRecreate");
        }

        public void UpdatePipstate(bool fullscreen)
        {
            bFullscreen = fullscreen;
        }

        public void DestoryOldSurface(bool needDispose)
        {
            // needDispose is not used. The receiver is only told Destroy, and _Events stays set,
            // so SoftRecreate can Init it again.
            _Events?.ISourceEvents_Destroy();
        }

        public void MyLayout2(VideoSurfaceLayoutParams p)
        {
            LastLayout = p;
        }

        public void SetMySurfaceEventsReceiver(IVideoSurfaceEvents receiver)
        {
            _Events = receiver;
            _Events?.ISourceEvents_Init(null, "SetMySurfaceEventsReceiver");
        }

        public IVideoSurfaceEvents GetMySurfaceEventsReceiver()
        {
            return _Events;
        }

        public void BeforeDestroy()
        {
        }

        public EVideoSurfaceType GetSurfaceType()
        {
            return EVideoSurfaceType.Native;
        }
    }
}
