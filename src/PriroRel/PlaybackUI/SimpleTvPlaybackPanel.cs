/*
 * Builds one TV video panel: a single-cell grid stacking the controller's video place, a
 * hide-previous-channel overlay and an optional recording icon, wrapped in a bordered frame when
 * bSupportMultiChannel2 is set. SimpleTvPlaybackPanel owns the layout, input and indicators.
 * VideoWindowController swaps native or LibVLC surface views into its own grid as the engine
 * connects, disconnects, suspends and resumes, and leaves index, graph and size state to
 * VideoWindowGeo. The constructor must run before Create, and the first SizeChanged after Create
 * triggers FirstInit. Destroy calls BeforeDestroy first so pending callbacks see the destroying
 * flag, and drops the surface references last. Index 0 is the main window; any other index is a
 * pip panel with a 1-unit border.
 */
#define RELEASE

#pragma warning disable 105,162,67,168,169,414

namespace PriroRel.PlaybackUI
{
	using System;
	using System.Collections.Generic;

	using Xamarin.Forms;
	using Point = Xamarin.Forms.Point;

	using UIC.MultiChannel;

	using CPC.Customization;

	using Loc = CPC.Loc;

    using PlatformDepended = CPC.PlatformDepended;
    using Engines = CPC.Engines;

	using BaseEngine;
    using BaseTypes;
    using BaseEngine.VideoSurface;

	using PriroRel.MainForm;




    using MyViews;

	//уточнение однозначности типов
    using CPC.Customization;

    using JalneRia;

    /// <summary>
    /// Index 0 panels get no padding and a transparent border; non-zero panels get a 1-unit
    /// padding, a coloured border, the recording icon and click hit-testing.
    /// </summary>
    internal class SimpleTvPlaybackPanel : UIC.MultiChannel.ProgTVMultiChannelManager.IPlaybackPanelBase, VideoWindowGeo.IVideoWindowGeoOwner, UIC.MultiChannel.IBaseMultiChannelVideoWindow
    {
        private const bool bWinUi3ModeWithSizeFromWindow = false;
        private bool _bForceResizeForWinUI3Mode = false;
        /// <summary>
        /// Created only in Create when bSupportMultiChannel2 is on; it stays null otherwise, so
        /// every use of it checks for null first.
        /// </summary>
        private FrameworkConverter.FrameBorder _Frame;
        /// <summary>
        /// Null until Create runs; AsyncThread_InitPlayer checks it before posting and again inside
        /// the UI callback.
        /// </summary>
        private HidePrevChannelPictureManager _HidePrevChannelPictureManager;
        /// <summary>
        /// Holds the last channel set without the engine, so a repeat call with the same channel ID
        /// returns early.
        /// </summary>
        private BaseTypes.ChannelID _LastChannelID;
        protected VideoWindowController _VideoWindowController;
        /// <summary>
        /// Set on the first size change only, so FirstInit attaches the context menu once.
        /// </summary>
        private bool _Inited;

        /// <summary>
        /// Gives the outermost view placed into the video panels layout: the frame when one exists,
        /// otherwise the root grid.
        /// </summary>
        private View RealRootView
        {
            get
            {
                if (_Frame != null) return _Frame;
                return _RootLayout;
            }
        }
        /// <summary>
        /// Destroy sets this to null, so GetLayoutSize returns false from then on.
        /// </summary>
        protected Grid _RootLayout = new DefaultFrameworkGrid("TvPlaybackPanel");
        /// <summary>
        /// Whether this layout is currently a child of _RootLayout serves as the recording-shown
        /// flag read by SetupFrameBorder and UpdateRecordInd.
        /// </summary>
        private StackLayout _RecordIndLayout = new StackLayout { InputTransparent = false };
        protected UIC.AppWindows.AppWindow OwnerAppWindow;
        /// <summary>
        /// The controller is built here, before Create, and gets this panel as its geometry owner.
        /// </summary>
        internal SimpleTvPlaybackPanel(UIC.AppWindows.AppWindow o)
        {
            OwnerAppWindow = o;
            _VideoWindowController = new VideoWindowController(o, this);
        }
        /// <summary>
        /// Adds the children of the single cell in this order: video place, then overlay, then the
        /// optional record icon, so later ones draw above earlier ones. The controller registers
        /// with the engine only after the video place is in the grid.
        /// </summary>
        public void Create(BaseEngine.GraphID graphID, int index)
        {
            // One star row and one star column make every child fill and overlap the same cell.
            _RootLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            _RootLayout.RowDefinitions.Add(new RowDefinition { Height= GridLength.Star });

            if (GlobalCPC.bSupportMultiChannel2)
            {
                _Frame = new FrameworkConverter.FrameBorder();
                _Frame.VerticalOptions = LayoutOptions.FillAndExpand;
                SetupFrameBorder();

                _RootLayout.VerticalOptions = LayoutOptions.FillAndExpand;
                _RootLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
                _Frame.Content = _RootLayout;

                // Tapping the frame makes this panel's graph the selected graph.
                _Frame.GestureRecognizers.Add(new TapGestureRecognizer{Command = new Command(() => SelectGraph())});
            }
            if(!GlobalUI.bTransparentUiBackground)
                _RootLayout.BackgroundColor = JalneRia.MyColors.Black;

            //add video view
            FrameworkConverter.GridAdd(_RootLayout, _VideoWindowController.PlaybackViewPlace, 0, 0);

            View hide;
            // The manager hands back its overlay view through the out parameter; it is added after
            // the video place so it covers the video.
            _HidePrevChannelPictureManager = new HidePrevChannelPictureManager(out hide);
            FrameworkConverter.GridAdd(_RootLayout, hide, 0, 0);
            
            CreateSubtitlesViewPanelIfNeed(graphID);
            
            _VideoWindowController.Create(graphID, index);

            var view = RealRootView;
            ((PanelsLayoutManagerForms)OwnerAppWindow.PanelsLayout).VideoPanelsLayout.SetupVideoPanel(RealRootView, index, this);
            
            // Hooked on the frame or the grid, whichever RealRootView returned; the first event
            // runs FirstInit.
            view.SizeChanged += _BlackRect_SizeChanged;
            
            InitEvents();
            UpdateRecordInd();
        }

        /// <summary>
        /// Base version adds nothing.
        /// </summary>
        protected virtual void CreateSubtitlesViewPanelIfNeed(GraphID graphID)
        {
            //нужно переопределить, иначе это просто плашка
        }
        
        void WinUI3Resize(double width, double height)
        {
            _VideoWindowController.ManualUpdateLayout(false);
           
        }

        //IBaseMultiChannelVideoWindow member
        public bool IsTV() { return true;}

        public void OnResizeMainLayout()
        {
            // An index 0 panel that already has a size is skipped. A pip panel, or a main panel
            // with no size yet, is laid out again each time the main layout resizes.
            if (_VideoWindowController.Index != 0 || !_VideoWindowController.bSizeInited) _VideoWindowController.ManualUpdateLayout(false);
        }

        //IVideoWindowGeoOwner methods
        public void OnUpdateInPlaceOfCreate()
        {
            // Hands this panel's controller to the engine again as the video panel for its graph.
            Engines.Main.Engine_SetVideoPanelOfPlayer(_VideoWindowController.GraphID,
                _VideoWindowController);
               
        }

        /// <summary>
        /// Hit-tests a point given in main TV window coordinates against this pip frame. Example:
        /// location (100,50) with a 320x180 frame; a click at (200,100) is inside and handled,
        /// while (500,100) fails because 100+320 &lt; 500.
        /// </summary>
        public bool TryPipWindowClick(double X, double Y, bool LongClick)
        {
            if (_VideoWindowController.Index == 0) return false;
            if (_Frame == null) return false; //может такое быть, если еще не все отрисовано
            var loc = GetLocationOnMainTvWindow();
            if (loc.X > X || loc.Y > Y) return false; //вряд ли возможно
            // The edges count as inside; only points strictly past the right or bottom edge are
            // rejected.
            if (loc.X + _Frame.Width < X || loc.Y + _Frame.Height < Y) return false;

            //на этом окне
            if (LongClick)
            {
                // A long click opens the stop menu here only when the platform context menu is not
                // available.
                if (!GlobalUI.bPossibleContextMenu)
                {
                    OnLongPress();
                }
            }
            else
            {
                // The short click is posted to the UI thread, and the method returns true without
                // waiting for it.
                PlatformDepended.Sync.UIRunAsync(() =>
                {
                    SelectGraph();

                });
            }

            return true;
        }
        
        protected void SelectGraph()
        {
            Engines.ProgEngine.IEnginePlatformApi.g_EnginePlatformApi.EnAPI_Graph_Select(
                _VideoWindowController.GraphID);
        }

        /// <summary>
        /// Shows a one-item list. Choosing item 0 ("Stop") closes this panel's graph; any other
        /// returned index does nothing.
        /// </summary>
        protected void OnLongPress()
        {
            List<string> list = new List<string>();
            list.Add(Loc.g.GetString("Stop"));
            UIC.PlatformDepended.API.PlatformDialogs.ShowCustomListDlg(list, -1, "", delegate(int index)
            {
                if (index==0) //stop engines
                {
                    Engines.ProgEngine.IEnginePlatformApi.g_EnginePlatformApi.EnAPI_Graph_Close(
                        _VideoWindowController.GraphID);
                }
            }, false);
        }

        /// <summary>
        /// Logs the new size when logging is on, runs FirstInit once, then lays the video out again
        /// without forcing.
        /// </summary>
        private void _BlackRect_SizeChanged(object sender, EventArgs e)
        {
            if (Engines.Log.g_EngineLog.IsLogEnabled)
            {
                Engines.Log.WriteLine($"sur: {_VideoWindowController.Index}back rect layoutChange {((View) sender).Width},{((View) sender).Height}");
            }
            if (!_Inited)
            {
                _Inited = true;
                FirstInit();
            }

            _VideoWindowController.ManualUpdateLayout(false);
        }

        protected virtual void FirstInit()
        {
            // Attaches the video context menu to the root grid; Destroy detaches it with
            // ResetVideoContextMenu.
            PriroRel.Code.FtvPopupMenus.SetVideoContextMenu(_RootLayout, _VideoWindowController.GraphID, OwnerAppWindow);

        }
        /// <summary>
        /// The order matters: BeforeDestroy sets the destroying flag before the InitRender handler
        /// is unhooked. The global video window pointer is cleared only if it points at this panel.
        /// The panel is taken out of the layout, and the surface references are dropped last.
        /// </summary>
        public virtual void Destroy()
        {
            _VideoWindowController.BeforeDestroy();

            DoneEvents();

            PriroRel.Code.FtvPopupMenus.ResetVideoContextMenu(_RootLayout);
            if (Engines.Main.g_IVideoWindow == this) Engines.Main.g_IVideoWindow = null;
            if (_HidePrevChannelPictureManager != null) _HidePrevChannelPictureManager.Destroy();

            if (_RootLayout != null)
            {
                var pp = ((PanelsLayoutManagerForms)OwnerAppWindow.PanelsLayout).VideoPanelsLayout;
                pp.RemoveVideoPanel(_Frame!=null ? (View)_Frame : (View)_RootLayout);
            }
            _RootLayout = null;

            _VideoWindowController.OnDestroy();
        }
        
        /// <summary>
        /// Forwards to the controller, which tells the current surface receiver its source is gone
        /// and unregisters from the engine.
        /// </summary>
        public void OnSuspend()
        {
            _VideoWindowController.OnSuspend();
        }

        /// <summary>
        /// Returns false if no suspend came first; otherwise the controller registers with the
        /// engine again.
        /// </summary>
        public bool OnResume()
        {
            return _VideoWindowController.OnResume();
        }


        public void OnRotate()
        {
            _VideoWindowController.OnRotate(false);
        }

        //events
        public void InitEvents()
        {
            // Handlers for this event may run off the UI thread, so AsyncThread_InitPlayer only
            // filters and then posts its work.
            EngineEvents.InitRender += AsyncThread_InitPlayer;
        }
        
        public virtual void DoneEvents()
        {
            EngineEvents.InitRender -= AsyncThread_InitPlayer;
        }
        

        public void AsyncThread_InitPlayer(GraphID graphID)
        {
            // Goes on only for a media-player graph, the current graph, or this panel's own graph.
            if (!graphID.IsMediaPlayer && !graphID.IsCurrent && !graphID.Equals(_VideoWindowController.GraphID)) return;
            if (_VideoWindowController.bDestroing || _HidePrevChannelPictureManager == null) return;
            // The destroying and null checks are repeated inside the posted action because Destroy
            // can run between posting and execution; a missing video view also skips it.
            PlatformDepended.Sync.UIRunAsync(()=>
            {
                if (!_VideoWindowController.bDestroing && _HidePrevChannelPictureManager != null && _VideoWindowController.VideoView!=null)
                {
                    _HidePrevChannelPictureManager.OnInitPlayer();
                }
            });
        }
        
        public void UpdatePipstate(bool fullscreen)
        {
            _VideoWindowController.UpdatePipState(fullscreen);
        }

        public void ResetOfSurface()
        {
            _VideoWindowController.ResetOfSurface();
        }

        public void RemoveVideoPanel()
        {
            var pp = ((PanelsLayoutManagerForms)OwnerAppWindow.PanelsLayout).VideoPanelsLayout;
            pp.RemoveVideoPanel(_Frame != null ? (View) _Frame : (View) _RootLayout);
        }

        /// <summary>
        /// Does nothing when the index is unchanged. Otherwise it updates the index, shows or hides
        /// the recording icon, re-applies padding and border, and moves the panel in the layout.
        /// </summary>
        public void SetIndex2(int index)
        {
            if (index != _VideoWindowController.Index)
            {
                _VideoWindowController.SetIndex(index);
                if(index==0) _bForceResizeForWinUI3Mode = true; //для смены активности без смены размера
                UpdateRecordInd();

                if (_Frame != null)
                {
                    SetupFrameBorder();
                    // The surface is put in changing-parent mode only around the layout move and
                    // taken out right after.
                    if (_VideoWindowController.SurfaceView != null) _VideoWindowController.SurfaceView.SetChaningParentMode(true);
                    //иначе мелькнет черным при переключениях.

                    var pp = ((PanelsLayoutManagerForms)OwnerAppWindow.PanelsLayout).VideoPanelsLayout;
                    pp.SetVideoPanelIndex(_Frame, index, this, false);
                    if (_VideoWindowController.SurfaceView != null) _VideoWindowController.SurfaceView.SetChaningParentMode(false);
                    
                }
                else
                {
                    ((PanelsLayoutManagerForms)OwnerAppWindow.PanelsLayout).VideoPanelsLayout.SetVideoPanelIndex(RealRootView, index, this, false);
                }
            }
        }

        /// <summary>
        /// Padding is 0 for index 0 and 1 for any other index. The border colour follows whether
        /// the record icon is currently in the grid.
        /// </summary>
        void SetupFrameBorder()
        {
            if(_Frame==null) return;

            _Frame.Padding = new Thickness(_VideoWindowController.Index == 0 ? 0 : 1);
            SetBorderColor(_RootLayout.Children.IndexOf(_RecordIndLayout)>=0 ? true : false);
        }

        /// <summary>
        /// Picks transparent for index 0, red while recording, and otherwise element 1 of the
        /// gradient background colours built with 255.
        /// </summary>
        void SetBorderColor(bool rec)
        {
            if(_Frame==null) return;
             Color c = _VideoWindowController.Index == 0
                ? MyColors.Transparent
                : rec
                    ? MyColors.Red
                    : JalneRia.WFBackgroudManager.CreateGradientBackgroundColor(255)[1];
             _Frame.SetBorderColor( c );

        }

        //IVideoWindowGeoOwner member
        public virtual void SetGraphID(GraphID grID)
        {
            _VideoWindowController.SetGraphID(grID);
        }

        //IVideoWindowGeoOwner member
        public GraphID GetGraphID()
        {
            return _VideoWindowController.GraphID;
        }

        /// <summary>
        /// Only pip panels query recording, so an index 0 panel always ends up with the icon
        /// removed. The grid is changed only when the wanted state differs from the current one.
        /// </summary>
        private void UpdateRecordInd()
        {
            bool recording = false;
            if (_VideoWindowController.Index>0)
            {
                var eng = Engines.Main.Engines.GetEngineByIDOrCurrent(_VideoWindowController.GraphID);
                // A missing engine makes the expression null, which counts as not recording; any
                // non-null result of IsAnyRecordingInGraph counts as recording.
                recording = (eng!=null ? eng.Engine_GetGraphOrCurrent(_VideoWindowController.GraphID).IsAnyRecordingInGraph() : null) != null;
            }
            bool added = _RootLayout.Children.IndexOf(_RecordIndLayout)>=0;

            if (recording != added)
            {
                if (recording)
                {
                    // The icon is built once on first use and stays inside _RecordIndLayout when
                    // the layout is removed and added again.
                    if (_RecordIndLayout.Children.Count==0)
                    {
                        var icon = new Image();
                        icon.HorizontalOptions = LayoutOptions.EndAndExpand;
                        icon.WidthRequest = UIC.Dimentions.Font_Small;
                        icon.HeightRequest = UIC.Dimentions.Font_Small;
                        icon.Margin = new Thickness(UIC.Dimentions.LabelLeft);
                        icon.Source = JalneRia.UIImagesManager.MyImageFromResource("toolbar_record");
                        _RecordIndLayout.Children.Add(icon);
                    }

                    // Added last, so it draws over the video and overlay; the icon is pushed to
                    // the end of the row.
                    FrameworkConverter.GridAdd(_RootLayout, _RecordIndLayout, 0, 0);
                    SetBorderColor(true);
                }
                else
                {
                    _RootLayout.Children.Remove(_RecordIndLayout);
                    SetBorderColor(false);
                }
            }
        }

        /// <summary>
        /// Base version never takes a top layout mode and leaves topPx unchanged.
        /// </summary>
        public virtual bool SetTopLayoutModeIfNeed(ref int topPx)
        {
            return false;
        }

        /// <summary>
        /// While destroying or after Destroy it returns false and leaves width and height as passed
        /// in.
        /// </summary>
        public bool GetLayoutSize(ref float width, ref float height)
        {
            if (_RootLayout==null || _VideoWindowController.bDestroing) return false;
            width = (float)_RootLayout.Width;
            height = (float)_RootLayout.Height;
            return true;
        }

        public virtual void SubtitlesLayoutPxl(int lpx, int tpx, int wpx, int hpx, double panelWidthDp,double panelHeightDp)
        {
            //начинка для onscreen
        }

        /// погрешность в плюс, если вне любой видимой панели
        public Point GetLocationOnMainTvWindow()
        {
            Point ret = new Point(0, 0);
            try
            {
                if (_VideoWindowController.Index == 0)
                {
                    if (OwnerAppWindow.VideoPanelManager.VideoPanelMode ==
                        UIC.AppWindows.EVideoPanelMode.AboveToolbarWithBorder &&
                        OwnerAppWindow.AppWindowHeaderApi.IsVisible())
                    {
                        ret.Y += OwnerAppWindow.AppWindowHeaderApi.GetHeight();
                    }

                    var m = _RootLayout.Margin;
                    ret.X += m.Left;
                    ret.Y += m.Top;
                    //остаются ниже панели. Игнорируем
                }
                else
                {
                    // A pip panel without a frame returns (0,0).
                    if (_Frame != null)
                    {
                        ret.X = ret.X + _Frame.Padding.Left;
                        ret.Y = ret.Y + _Frame.Padding.Top;

                        View el = _RootLayout;
                        var root = ((PanelsLayoutManagerForms) OwnerAppWindow.PanelsLayout).MainRootLayout;

                        // Example: padding 1, grid at (0,0) inside a frame at (20,30), and the
                        // frame's parent is the main root; the result is (21,31). The main root's
                        // own offset is never added.
                        do
                        {
                            // If the parent chain ends without meeting the main root, the walk
                            // stops with the offsets summed so far.
                            if (el == null) break;
                            
                            ret.X += el.X;
                            ret.Y += el.Y;

                            el = el.Parent as View;

                        } while (root != el);
                    }
                }
            }
            catch (Exception e)
            {
                Engines.Log.WriteLine("GetLocationOnMainTvWindow crash! " + e.ToString());
            }

            return ret;
        }
        
        //IBaseMultiChannelVideoWindow member
        public void IBaseMultiChannelVideoWindow_OnSetChannel(Channel ch, bool isUseEngine)
        {
            // Engine-driven channel changes are ignored here. A null channel passes through
            // without updating _LastChannelID.
            if (isUseEngine) return;
            if (ch != null)
            {
                if (_LastChannelID.CompareIDes(ch.m_ID)==0) return;
                _LastChannelID = ch.m_ID;
            }
            _VideoWindowController.NotEngine_OnSetChannel(ch);
            if (_HidePrevChannelPictureManager != null) _HidePrevChannelPictureManager.OnSetChannel();
        }

        //IBaseMultiChannelVideoWindow member
        public BaseEngine.GraphID IBaseMultiChannelVideoWindow_GetGraphID()
        {
            return _VideoWindowController.GraphID;
        }
    }

    //just for controller values
    class VideoWindowController : IVideoWindowController
    {
        private VideoWindowGeo _VideoWindowGeo;
        /// <summary>
        /// Single-cell grid placed once in the panel; surface views and the AddScreenShort image
        /// are swapped inside it.
        /// </summary>
        private Grid _VideoViewPlace = new DefaultFrameworkGrid("pv");
        /// <summary>
        /// Set in CreateNewSurface to the same object as _VideoView; AddView replaces _VideoView
        /// without touching it.
        /// </summary>
        private INativeSurfaceView _SurfaceView2;

        private View _VideoView;
        /// <summary>
        /// Set once in BeforeDestroy and never cleared here, so afterwards every engine callback
        /// returns at once.
        /// </summary>
        private bool _bDestroing;
        private bool _Suspended;

        /// <summary>
        /// Compared on each connect: a different receiver forces the old surface to be destroyed
        /// and a new one created.
        /// </summary>
        private IVideoSurfaceEvents _LastMySurfaceEvents; //контроль указателя на сейчас запущенный движок!!!

        public Grid PlaybackViewPlace { get { return _VideoViewPlace; } }
        public int Index { get { return _VideoWindowGeo.Index; } }
        public bool bSizeInited { get { return _VideoWindowGeo.bSizeInited; } }
        public bool bDestroing { get { return _bDestroing; } }
        public GraphID GraphID { get { return _VideoWindowGeo.GraphID; } }
        public INativeSurfaceView SurfaceView { get { return _SurfaceView2; } }
        public View VideoView { get { return _VideoView; } }

        public VideoWindowController(UIC.AppWindows.AppWindow appWindow, VideoWindowGeo.IVideoWindowGeoOwner owner)
        {
            _VideoWindowGeo = new VideoWindowGeo(appWindow, owner);
            _VideoViewPlace.RowDefinitions.Add(new RowDefinition {Height = GridLength.Star});
            _VideoViewPlace.ColumnDefinitions.Add(new ColumnDefinition {Width = GridLength.Star});
        }

        /// <summary>
        /// The geometry gets its index and graph before the engine is given this controller.
        /// </summary>
        public void Create(GraphID graphID, int index)
        {
            _VideoWindowGeo.OnCreate(index, graphID);
            Engines.Main.Engine_SetVideoPanelOfPlayer(graphID, this);
        }

        /// <summary>
        /// Calling it a second time does nothing. It detaches the events receiver and tells the
        /// geometry it is about to be destroyed; an index 0 controller also sets the current
        /// graph's video panel to null.
        /// </summary>
        public void BeforeDestroy()
        {
            if (_bDestroing) return;
            _bDestroing = true;
            IVideoWindowController_OnPlayerEngineDisconnect();
            _VideoWindowGeo.BeforeDestroy();

            if (_VideoWindowGeo.Index == 0) //IS surface manager
            {
                //need restore virtual graph
                Engines.Main.Engine_SetVideoPanelOfPlayer(GraphID.Current(), null);
            }
        }

        /// <summary>
        /// Only drops the references; the views are not removed from the grid here.
        /// </summary>
        public void OnDestroy()
        {
            _SurfaceView2 = null;
            _VideoView = null;
        }

        public void SetIndex(int index)
        {
            _VideoWindowGeo.SetIndex(index);
        }

        /// <summary>
        /// Signals the current receiver that its source is destroyed, then unregisters from the
        /// engine; OnResume later checks _Suspended.
        /// </summary>
        public void OnSuspend()
        {
            var api = _VideoWindowGeo.SurfaceAPI;
            if (api != null)
            {
                var code = api.GetMySurfaceEventsReceiver();
                if (code != null) code.ISourceEvents_Destroy();
            }
            Engines.Main.Engine_SetVideoPanelOfPlayer(_VideoWindowGeo.GraphID, null);
            _Suspended = true;
        }

        public bool OnResume()
        {
            if (!_Suspended) return false;
            _Suspended = false;
            Engines.Main.Engine_SetVideoPanelOfPlayer(_VideoWindowGeo.GraphID, this);
            return true;
        }

        public void OnRotate(bool bWinUi3ModeWithSizeFromWindow)
        {
            _VideoWindowGeo.OnRotate(bWinUi3ModeWithSizeFromWindow);
        }

        public void UpdatePipState(bool fullscreen)
        {
            if (_SurfaceView2 != null) _SurfaceView2.UpdatePipstate(fullscreen);
        }

        /// <summary>
        /// Has an effect only on iOS, and only when a surface view exists: it recreates the surface
        /// and then resends it.
        /// </summary>
        public void ResetOfSurface()
        {
            if (GlobalCPC.CpcPlatform == CpcPlatformEnum.iOS)
            {
                if (_SurfaceView2 != null) { _SurfaceView2.SoftRecreate(); _SurfaceView2.ResendOfSurface(); }
            }
        }

        public void ManualUpdateLayout(bool forceUpdate)
        {
            _VideoWindowGeo.ManualUpdateLayout(forceUpdate);
        }

        public void NotEngine_OnSetChannel(Channel ch)
        {
            _VideoWindowGeo.NotEngine_OnSetChannel(ch);
        }

        public void SetGraphID(GraphID grID)
        {
            _VideoWindowGeo.SetGraphID(grID);
        }

        /// <summary>
        /// Ignored while destroying or when no surface view was created.
        /// </summary>
        public void IVideoWindowController_RequestRecreateOfSurface() //вызывается из движка при _bNeedRecreate
        {
            if (_bDestroing) return;

            if (_SurfaceView2 != null)
            {
                Engines.Log.WriteLine("sur: RequestRecreateOfSurface");
                _SurfaceView2.SoftRecreate();
                Engines.Log.WriteLine("sur: RequestRecreateOfSurface end");
            }
        }

        /// <summary>
        /// Returns null while destroying or when no surface view exists.
        /// </summary>
        public VideoSurfaceWrapper IVideoWindowController_RequestResendOfSurface()  //вызывается из onReady MediaPlayer для окончательной инициализации (понимание размера видео)
        {
            if (_bDestroing) return null;

            if (_SurfaceView2 != null)
            {
                Engines.Log.WriteLine("sur: RequestResendOfSurface");
                {
                    return _SurfaceView2.ResendOfSurface();
                }
            }

            return null;
        }

        //Для окна (содержит встроенный формочный View)  (согласно kDocPlaybackFlowV2.html - встраивание в Xaml иерархию окна и в обработчик для PriroRel.Code.PlaybackSource)

        public void IVideoWindowController_OnPlayerEngineConnect_AddView(object formsView, ICrossPlatformVideoSurface api)
        {
            if (_bDestroing) return;

            if (_VideoView != null) _VideoViewPlace.Children.Remove(_VideoView); //на всякий случай

            _VideoView = (View)formsView;
            _VideoWindowGeo.SurfaceAPI = api;

            FrameworkConverter.GridAdd(_VideoViewPlace, _VideoView, 0, 0);
            if (GlobalCPC.ScreenShortMode != GlobalCPC.EScreenShotMode.None) AddScreenShort();
        }

        /// <summary>
        /// Removes the view only if it is the current one; any other view is ignored.
        /// </summary>
        public void IVideoWindowController_OnPlayerEngineDisconnect_RemoveView(object formsView) //Вызывается сбоку вообще без движка
        {
            if (_bDestroing) return;
            if ((View)formsView == _VideoView)
            {
                FrameworkConverter.GridRemove(_VideoViewPlace, _VideoView);
                _VideoView = null;
            }
        }

        /// <summary>
        /// Type Any becomes Native when the OpenGL option is on or the platform is WinUI3.
        /// Otherwise Any stays as it is and still leads to a NativeSurfaceView in CreateNewSurface,
        /// because only VLC selects the LibVLC view.
        /// </summary>
        public void IVideoWindowController_OnPlayerEngineConnect(EVideoSurfaceType type, IVideoSurfaceEvents receiver) //receiver содержит флаг сбоку (у другого не содержит), чтобы определить, надо ли пересоздавать окно, когда запущен другой канал в новом окне
        {
            if (_bDestroing) return;
            
            if (type == EVideoSurfaceType.Any)
            {
                if (UIC.OptionsElements.VideoOptionsManager.bUseOpenGl || GlobalCPC.CpcPlatform == CpcPlatformEnum.WinUI3)
                    type = EVideoSurfaceType.Native;
            }

            var api = _VideoWindowGeo.SurfaceAPI;

            //GetOptimalType
            if (_SurfaceView2 != null && api != null)
            {
                // Example: the same receiver, the same Native type and no recreate-every-time flag
                // keep the old surface; CreateNewSurface then finds the view still in the grid and
                // only re-attaches the receiver.
                if (receiver == null || receiver.ISourceEvents_IsRecreateSurfaceEveryTime() || _LastMySurfaceEvents != receiver || api.GetSurfaceType() != type)
                {
                    Engines.Log.WriteLine("sur: destroy on connect engine");
                    DestroyOldSurface();
                }
            }

            // Stored before CreateNewSurface, whose early path re-attaches this receiver to the
            // existing surface API.
            _LastMySurfaceEvents = receiver;
            _VideoWindowGeo.OnPlayerEngineConnect(receiver);
            CreateNewSurface(type);
        }

        /// <summary>
        /// Lets the surface API prepare, takes the view out of the grid and has the surface view
        /// destroy its old surface with false. Both references end up null so CreateNewSurface
        /// builds a fresh view.
        /// </summary>
        private void DestroyOldSurface()
        {
            var api = _VideoWindowGeo.SurfaceAPI;
            if (api != null) api.BeforeDestroy();

            if (_VideoView != null)
            {
                FrameworkConverter.GridRemove(_VideoViewPlace, _VideoView);
                _SurfaceView2.DestoryOldSurface(false);
                _VideoView = null;
            }
            _SurfaceView2 = null;
        }

        /// <summary>
        /// Returns early when a surface API exists and the current view is still in the grid.
        /// Otherwise it builds a LibVLC view for VLC and a NativeSurfaceView for any other type,
        /// and wires it to the graph and window.
        /// </summary>
        private void CreateNewSurface(EVideoSurfaceType type)
        {
            var api = _VideoWindowGeo.SurfaceAPI;
            if (api != null && _VideoView!=null && _VideoViewPlace.Children.IndexOf(_VideoView)>=0) //already connected
            {
                api.SetMySurfaceEventsReceiver(_LastMySurfaceEvents);
                return;
            }
            //surfaceMemberOnPlayerEngine не может меняться в одном экземпляре - если необходимо - рипается и создается новый экземпляр окна
            if (type == EVideoSurfaceType.VLC)
            {
                _VideoView = new PlaybackEngines.LibVLCVideoView();    //for vlc
            }
            else
            {
                _VideoView = new NativeSurfaceView();
            }
            _VideoWindowGeo.bVlcMode = type == EVideoSurfaceType.VLC;
            // The lines after this use the result without a null check, so both view types must
            // implement INativeSurfaceView.
            _SurfaceView2 = _VideoView as INativeSurfaceView;

            _SurfaceView2.SetAfterCreateSurface(DoAfterCreateSurface);
            _VideoView.MinimumHeightRequest = 1; //если нулевой, то фокусируется на него? (хотя оказалось, что при focus=false статус фокуса все равно остается)
            _VideoView.MinimumWidthRequest = 1;
            _SurfaceView2.SetGraphID(_VideoWindowGeo.GraphID);
            _SurfaceView2.SetAppWindowForms(_VideoWindowGeo.OwnerAppWindow as PriroRel.FtvAppWindows.AppWindowForms);

            // Within the cell the view is aligned to the bottom.
            _VideoView.VerticalOptions = LayoutOptions.EndAndExpand;

            FrameworkConverter.GridAdd(_VideoViewPlace, _VideoView, 0, 0);
            if (GlobalCPC.ScreenShortMode != GlobalCPC.EScreenShotMode.None) AddScreenShort();
        }

        /// <summary>
        /// The image fills the cell and lets input through; it is added after the video view so it
        /// draws on top of it.
        /// </summary>
        private void AddScreenShort()
        {
            Image image;
            image = new Image();
            image.Source = ImageSource.FromFile(UIC.ScreenShotSamples.BackSSImageName);
            image.Aspect = Aspect.Fill;
            image.InputTransparent = true;
            FrameworkConverter.GridAdd(_VideoViewPlace, image, 0, 0);
        }

        //вызывается из движка после подключения библиотеки "на нитке", не в UI!!!
        private void DoAfterCreateSurface(object sender, EventArgs ev)
        {
            // Forwards to the geometry together with the current surface view.
            _VideoWindowGeo.DoAfterCreateSurface(_SurfaceView2);
        }

        /// <summary>
        /// Only detaches the receiver; the view stays in the grid.
        /// </summary>
        public void IVideoWindowController_OnPlayerEngineDisconnect()
        {
            var api = _VideoWindowGeo.SurfaceAPI;
            if (api != null) api.SetMySurfaceEventsReceiver(null);
        }
    }
}
