/*
 * Works out where and how large the video picture sits inside its host view, and pushes that
 * layout to a native video surface and to the owner's subtitle area. Engine size events, channel
 * changes, ratio, letterbox and zoom commands, and rotation all end in ManualUpdateLayout. That
 * method reads the host size from the owner, scales and centres the video rectangle, and sends it
 * through MyLayout2. Shared state is the last video size, the ratio storage and the channel zoom
 * factor. OnCreate subscribes to size events and BeforeDestroy unsubscribes. The receiver stored
 * by OnPlayerEngineConnect is only attached to a surface in DoAfterCreateSurface, so the connect
 * call has to come before surface creation.
 */
using System;
using BaseEngine.VideoSurface;
using BaseTypes;
using CPC.Engines;
using static CPC.PlatformDepended;
using UIC;
using UIC.AppWindows;
using OptionsElements = UIC.OptionsElements;
using Xamarin.Forms;
using Point = Xamarin.Forms.Point;

namespace PriroRel.PlaybackUI
{
    /// <summary>
    /// Implements the engine's video-window interface for one panel. Index 0 is the main window;
    /// higher indices are tiles, which skip channel zoom, letterbox zoom and overscan.
    /// </summary>
    internal class VideoWindowGeo : CPC.Engines.IVideoWindow
    {
        /// <summary>
        /// Callbacks the host view provides: its layout size, its offset within the main window,
        /// subtitle placement, and a hook that may move the top offset.
        /// </summary>
        public interface IVideoWindowGeoOwner
        {
            void SubtitlesLayoutPxl(int lpx, int tpx, int wpx, int hpx, double panelWidthDp, double panelHeightDp);
            Point GetLocationOnMainTvWindow();
            /// <summary>
            /// A false result makes ManualUpdateLayout return at once. Sizes come back in
            /// device-independent units and are converted to pixels by the caller.
            /// </summary>
            bool GetLayoutSize(ref float width, ref float height);
            /// <summary>
            /// Called on every real layout pass and may rewrite the top offset. A true result with
            /// VLC mode on makes the height be recomputed from the width.
            /// </summary>
            bool SetTopLayoutModeIfNeed(ref int topPx);
        }

        /// <summary>
        /// Last video width reported by the engine. While it is 0, layout falls back to the 1x1
        /// placeholder.
        /// </summary>
        int        __VideoWidth;
        int		   _VideoHeight;
        /// <summary>
        /// True once a layout pass found a nonzero host width and a surface. Reset by OnCreate and
        /// by each engine connect.
        /// </summary>
        bool	   _bSizeInited;
        bool	   _bVlcMode;
        BaseEngine.VideoSurface.ICrossPlatformVideoSurface _SurfaceAPI;
        /// <summary>
        /// Events receiver from the latest engine connect, kept so it can be attached to a surface
        /// created later.
        /// </summary>
        BaseEngine.VideoSurface.IVideoSurfaceEvents _LastMySurfaceEvents;
        /// <summary>
        /// Holds the effective aspect ratio and letterbox setting. A Value below 0 counts as
        /// invalid and makes the video fill the host.
        /// </summary>
        CPC.Helpers.CurrentRatioStorage _CurrentRatioXY = new CPC.Helpers.CurrentRatioStorage();
        BaseEngine.GraphID			_GraphID;
        int							_Index;
        IVideoWindowGeoOwner        _Owner;
        public UIC.AppWindows.AppWindow OwnerAppWindow;
        /// <summary>
        /// Set only after a real layout pass; while true, Fake1x1SizeInitIfNeed does nothing.
        /// Cleared by OnPlayerEngineConnect.
        /// </summary>
        bool                        _bFakeInited;
        int _VideoWidth
        {
            get { return __VideoWidth; }
            set
            {
                __VideoWidth = value;
            }
        }
        public bool bSizeInited { get { return _bSizeInited; } }
        public bool bVlcMode
        {
            set { _bVlcMode = value; }
        }
        public BaseEngine.VideoSurface.ICrossPlatformVideoSurface SurfaceAPI
        {
            get { return _SurfaceAPI; }
            set
            {
                _SurfaceAPI = value;
            }
        }

        public BaseEngine.GraphID GraphID { get { return _GraphID; } }
        public int Index { get { return _Index; } }
        public IVideoWindowGeoOwner Owner { get { return _Owner; } }
        /// <summary>
        /// Only stores the owner and window; the graph, index and event subscription are set up in
        /// OnCreate.
        /// </summary>
        public VideoWindowGeo(UIC.AppWindows.AppWindow appWindow, IVideoWindowGeoOwner o)
        {
            _Owner = o;
            OwnerAppWindow = appWindow;
        }

        /// <summary>
        /// Binds to a graph and index and subscribes to engine size events. If the graph already
        /// has media properties, their size is applied at once with a forced layout rather than
        /// waiting for the next event.
        /// </summary>
        public void OnCreate(int index, BaseEngine.GraphID grID)
        {
            _GraphID = grID;
            _Index = index;

            _bSizeInited = false;

            // The event is reached through the type, so the subscription keeps this instance
            // referenced until BeforeDestroy removes it.
            BaseEngine.VideoSurface.EngineEvents.VideoSizeChanged +=OnVideoSize;

            if (index == 0)
            {
                CPC.Engines.Main.g_IVideoWindow = this;
            }

            BaseEngine.Graph graph = CPC.Engines.Main.GetGraph(_GraphID);
            if (graph != null)
            {
                BaseEngine.MediaProperties mp = graph.GetMediaProperties(false);
                if (mp!=null)
                    OnVideoSize(_GraphID, mp.m_Width, mp.m_Height, mp.m_StreamRatio, false);
            }
        }


        /// <summary>
        /// Clearing both flags lets the placeholder layout run again for the new engine until a
        /// real layout succeeds.
        /// </summary>
        public void OnPlayerEngineConnect(BaseEngine.VideoSurface.IVideoSurfaceEvents receiver)
        {
            _LastMySurfaceEvents = receiver;
            _bSizeInited = false;
            _bFakeInited = false;
        }

        /// <summary>
        /// With a null view nothing changes. Otherwise the stored receiver is attached to the
        /// surface and a non-forced layout runs.
        /// </summary>
        public void DoAfterCreateSurface(MyViews.INativeSurfaceView sv)
        {
            if (sv == null)
            {
                CPC.Engines.Log.WriteLine("sur: Error! No _SurfaceView2 in DoAfterCreateSurface");
                return;
            }
                
            _SurfaceAPI = sv.GetAPI();

            if (_SurfaceAPI!=null)
                _SurfaceAPI.SetMySurfaceEventsReceiver(_LastMySurfaceEvents);
            else CPC.UILog.Log("Error! _SurfaceAPI=0");

            ManualUpdateLayout(false);
        }

        /// <summary>
        /// Index 0 registers this instance as the global video window; moving to another index does
        /// not clear that registration.
        /// </summary>
        public void SetIndex(int index)
        {
            _Index = index;
            if (index == 0)
            {
                CPC.Engines.Main.g_IVideoWindow = this;
            }
        }

        public void SetGraphID(BaseEngine.GraphID grID)
        {
            _GraphID = grID;
        }

        public void BeforeDestroy()
        {
            BaseEngine.VideoSurface.EngineEvents.VideoSizeChanged -= OnVideoSize;
        }

        /// <summary>
        /// Tiles always relayout. The main window skips the relayout when its size comes from the
        /// window in WinUI3 mode.
        /// </summary>
        public void OnRotate(bool bWinUi3ModeWithSizeFromWindow)
        {
            //только для основного, плиитки в wpf обрабатываются в WinFormsHost_SizeChanged
            if (Index != 0 || !bWinUi3ModeWithSizeFromWindow)
                ManualUpdateLayout(true);
        }

        public void NotEngine_OnSetChannel(BaseTypes.Channel ch)
        {
            _CurrentRatioXY.OnSetChannel(ch);

            IVideoWindow_SetZoom(GetZoomFromChannel(ch));
        }
        /// <summary>
        /// Events for other graphs are dropped unless they come from the media player or the
        /// current graph. Size, ratio and zoom are stored on the calling thread, and the layout is
        /// posted to the UI thread with forceUpdate set to the inverse of notPossibleDoubleResize.
        /// </summary>
        public void OnVideoSize(BaseEngine.GraphID graphID, int w, int h, BaseTypes.Ratio ratio, bool notPossibleDoubleResize)
        {
            //если пришло от плеера не для текущего канала то игнорируем
            if (!graphID.IsMediaPlayer && !graphID.IsCurrent && !graphID.Equals(_GraphID))
                return;


            if (Tools.Log.bEnabledLogs)
                CPC.Engines.Log.WriteLine(String.Format("sur: VideoSizeChanged {0}x{1} ratio={2}/{3} ", w,h, ratio.X, ratio.Y));

            _VideoWidth = w;
            _VideoHeight = h;

            BaseTypes.Channel ch=CurrentChannelStore.UI_GetCurrent_Channel(graphID);
            // Channel settings are loaded first; the ratio reported by the video is then passed in
            // with the fromVideo source.
            _CurrentRatioXY.OnSetChannel(ch);
            _CurrentRatioXY.SetFromERatio2(ratio, CPC.Helpers.CurrentRatioStorage.ERatioSource.fromVideo);
            SetZoomValue(GetZoomFromChannel(ch));
            if (Tools.Log.bEnabledLogs)
                CPC.Engines.Log.WriteLine(String.Format("sur: after set {0}/{1} ", _CurrentRatioXY.Ratio.X, _CurrentRatioXY.Ratio.Y));
            //ужли было соотношение внешнее то авторатио не сработает
            Sync.UIRunAsync(() => { ManualUpdateLayout(!notPossibleDoubleResize); });
        }

        /// <summary>
        /// Channel zoom in percent. Values outside 1..999, such as 0 or 1000, fall back to 100.
        /// </summary>
        int GetZoomFromChannel(BaseTypes.Channel ch)
        {
            if (ch != null && ch.m_Zoom > 0 && ch.m_Zoom < 1000) //если не значение по умолчанию из базы то отобразим в ui
            {
                return ch.m_Zoom;
            }
            return 100;
        }

        /// <summary>
        /// Scale factor where 1 means 100%, set by SetZoomValue; for example, 150 percent becomes
        /// 1.5.
        /// </summary>
        float _ChannelZoom = 1;
        
        /// <summary>
        /// Converts the owner's layout size to pixels. When a surface and a video size exist, it
        /// fits the video rectangle into the host, applies zoom, letterbox and overscan, centres
        /// it, and sends it to the surface and subtitles. With zero width or no surface, it sends
        /// the placeholder instead, except for an external player.
        /// </summary>
        internal void ManualUpdateLayout(bool forceUpdate)
        {
            float width = -1;
            float height = -1;
            if (!_Owner.GetLayoutSize(ref width, ref height))
                return;
            int mw = DisplayState.DipToPixels(width); ;
            int mh = DisplayState.DipToPixels(height);

            if (mw < 1 || _SurfaceAPI == null)
            {
                if (!CPC.Engines.Main.IsExternalPlayer)
                {
                    Fake1x1SizeInitIfNeed();
                }
                return;
            }

            // Set before the external-player check, so bSizeInited becomes true for an external
            // player even though no layout is sent.
            _bSizeInited = true;

            if (CPC.Engines.Main.IsExternalPlayer)
            {
                CPC.Engines.Log.WriteLine("sur: Skip for external player");
                return;
            }

            if (_SurfaceAPI != null)
            {
                if (_VideoWidth > 0)
                {
                    double videoWidth = _VideoWidth;
                    double videoHeight = _VideoHeight;

                    if (videoWidth > 1)
                        _LastMySurfaceEvents?.ISourceEvents_PossibleFirstFrame();
                    {
                        VideoSurfaceLayoutParams p = new VideoSurfaceLayoutParams();

                        float UIZoom = _ChannelZoom;
                        // With an invalid ratio the rectangle takes the host size and UIZoom stays
                        // at the channel zoom, so no fit or letterbox factor is applied.
                        if (_CurrentRatioXY.Value < 0)//невалидный, то заполняем весь ui
                        {
                            videoWidth = mw;
                            videoHeight = mh;
                        }
                        else
                        {
                            // A zero ratio is only logged, and the height reported by the video is
                            // kept.
                            if (_CurrentRatioXY.Value == 0)
                                CPC.Engines.Log.WriteLine("sur: Error ratio=0");
                            else
                            {
                                // Height is derived from width, ratio and the display's
                                // pixel-ratio scale; for example, width 1920 with ratio 2 and
                                // scale 1 gives 960. Results below 1 are raised to 1.
                                videoHeight = (int)(videoWidth / (_CurrentRatioXY.Value * OptionsElements.VideoOptionsManager.GetPixelRatioScale(this.OwnerAppWindow.DisplayState)));
                                if (videoHeight < 1)
                                    videoHeight = 1;
                            }

                            // The smaller axis factor fits the whole picture. For example, a
                            // 1920x1200 host with 1920x1080 video gives kw 1 and kh about 1.11, so
                            // 1; a main-window channel zoom of 1.5 raises this to 1.5.
                            float kw = mw / (float)videoWidth;
                            float kh = mh / (float)videoHeight;
                            UIZoom = Math.Min(kw, kh) * (_Index > 0 ? 1 : _ChannelZoom);

                            if (_Index == 0)
                                UIZoom *= _CurrentRatioXY.CalculAddZoomFromLetterBox();
                        }


                        //overscan
                        if (_Index == 0)//не для плиточных 
                        {
                            // Applied after both ratio branches, so the main window gets overscan
                            // even when the ratio is invalid.
                            UIZoom = OptionsElements.VideoOptionsManager.GetOverscanValue((int)videoWidth) * UIZoom;
                        }

                        // With zoom above 1 the rectangle exceeds the host and the offsets go
                        // negative; for example, host width 1920 and rectangle width 2880 give
                        // LeftPx -480.
                        p.WidthPx = (int)(videoWidth * (UIZoom));
                        p.HeightPx = (int)(videoHeight * (UIZoom));
                        p.LeftPx = (mw - p.WidthPx) / 2;
                        p.TopPx = (mh - p.HeightPx) / 2;

                        //это нужно только для wpf, в винком выключил
                        if (_Owner.SetTopLayoutModeIfNeed(ref p.TopPx) && _bVlcMode)
                        {
                            //при _bVlcMode при полноэкранном делаем отступы по высоте, ширина уже установлена
                            p.HeightPx = (int)(p.WidthPx * (_CurrentRatioXY.Value <= 0 ? 1 : 1 / _CurrentRatioXY.Value));
                        }
						

                        // UiZoom carries the full factor, while ChannelZoom carries only the user
                        // zoom (times letterbox zoom for the main window), without the fit or
                        // overscan factors.
                        p.UiZoom = UIZoom;
                        p.ChannelZoom = _ChannelZoom;
                        if (_Index == 0)
                            p.ChannelZoom *= _CurrentRatioXY.CalculAddZoomFromLetterBox();

                        p.bForceUpdate = forceUpdate;
                        // Tiles ask to be brought to the foreground; the main window does not.
                        p.bNeedToForegroundInWPF = _Index > 0;
                        p.Ratio = _CurrentRatioXY.Ratio;

                        //если приложение во фрейме то установим сдвиг видео
                        Point shift = _Owner.GetLocationOnMainTvWindow();
                        // The owner's offset is in device-independent units and is converted to
                        // pixels like the host size.
                        p.ShiftX = DisplayState.DipToPixels(shift.X);
                        p.ShiftY = DisplayState.DipToPixels(shift.Y);

                        // Any exception from MyLayout2 is swallowed, so the subtitle layout and
                        // _bFakeInited are still updated afterwards.
                        try
                        {
                            _SurfaceAPI.MyLayout2(p);
                        }
                        catch { }//если было закрытие

                        // Subtitles get the video rectangle in pixels and the panel size converted
                        // back to device-independent units.
                        _Owner.SubtitlesLayoutPxl(p.LeftPx, p.TopPx, p.WidthPx, p.HeightPx,
                            DisplayState.PixelsToDip(mw), DisplayState.PixelsToDip(mh));
                        _bFakeInited = true;
                        if (Tools.Log.bEnabledLogs)
                            CPC.Engines.Log.WriteLine(String.Format("sur: WND size {0}x{1} video size {2}x{3} (ratio {4}:{5} z{6}) {7} left={8} index={9} gid={10}", p.WidthPx, p.HeightPx, (int)videoWidth, (int)videoHeight, _CurrentRatioXY.Ratio.X, _CurrentRatioXY.Ratio.Y, UIZoom, _VideoWidth, p.LeftPx, _Index, _GraphID.UnsafeID));
                    }
                   
                }
                else
                {
                    Fake1x1SizeInitIfNeed();
                }
            }
            else CPC.Engines.Log.WriteLine("sur: ManualUpdateLayout SurfaceView=0");
        }

        /// <summary>
        /// Sends a 1x1 layout to the surface, if any, and clears the subtitle area. It does not set
        /// _bFakeInited itself, so it repeats on every pass until a real layout runs.
        /// </summary>
        private void Fake1x1SizeInitIfNeed()
        {
            if (_bFakeInited)
                return;

            CPC.Engines.Log.WriteLine("sur: ManualUpdateLayout width=0");
            VideoSurfaceLayoutParams p = new VideoSurfaceLayoutParams();
            p.WidthPx = p.HeightPx = 0;
            // Index is never negative in the shown calls, so this flag is set for the main window
            // as well as tiles.
            p.bNeedToForegroundInWPF = _Index >= 0;
            p.WidthPx = p.HeightPx = 1;
            if (_SurfaceAPI != null)
                _SurfaceAPI.MyLayout2(p);

            _Owner.SubtitlesLayoutPxl(0, 0, 0, 0, 0, 0);

        }


        public void IVideoWindow_SetRatioManual(BaseTypes.Ratio ratio)
        {
            // A menu-selected ratio is stored with its own source and applied by a non-forced
            // layout.
            _CurrentRatioXY.SetFromERatio2(ratio, CPC.Helpers.CurrentRatioStorage.ERatioSource.FromMenuSelection);
            ManualUpdateLayout(false);
        }

        public void IVideoWindow_LetterBox(BaseTypes.ELetterBox lb)
        {
            // Letterbox changes only affect the main window, since the layout reads letterbox zoom
            // only for index 0.
            _CurrentRatioXY.SetChannelLetterBox(lb);
            ManualUpdateLayout(false);
        }
        public BaseTypes.Ratio IVideoWindow_GetRatio()
        {
            return _CurrentRatioXY.Ratio;
        }

        public void IVideoWindow_SetZoom(int percent)
        {
            // Percent becomes a factor, for example 150 becomes 1.5, followed by a non-forced
            // layout.
            SetZoomValue(percent);
            ManualUpdateLayout(false);
        }

        void SetZoomValue(int percent)
        {
            _ChannelZoom = percent / 100f;
        }

        public int IVideoWindow_GetZoom()
        {
            // Converts back with truncation, so 1.5 returns 150.
            return (int)(_ChannelZoom * 100);
        }
    }
}
