/*
 * Concrete Xamarin.Forms application window. Its constructor wires the OS-window bridge, key
 * handling, background, focus, video, panel layout and left-menu managers to itself, then
 * announces the new window through AppWindowsManager. Pages obtain it through the static factory,
 * and its Content is the root layout of the panel layout manager. Lifecycle, resize, skin and
 * rotation overrides forward to the OS bridge, panel layout and background manager. It also
 * converts a view's position into coordinates relative to the root layout.
 */
using ChList;
using TALSALIA.UIC.PlatformDepended;
using PriroRel.MainForm;
using PriroRel.PlatformDependedCode;
using UIC.AppWindows;
using UIC.Managers;
using UIC.UIElementModels;
using Xamarin.Forms;

namespace PriroRel.FtvAppWindows
{
    public class AppWindowForms : AppWindow
    {
        internal ResizeMenuPanel ResizingMenuManager;


             public Xamarin.Forms.View Content
        {
            get
            {
                return FtvPanelsLayout.MainRootLayout;
            }
        }
        public AppWindowContentPage AppWindowContentPage { get; private set; }

        /// <summary>
        /// Casts the base PanelsLayout on every read. This throws if PanelsLayout holds a different
        /// type.
        /// </summary>
        public PanelsLayoutManagerForms FtvPanelsLayout
        {
            get
            {
                return (PanelsLayoutManagerForms)PanelsLayout;
            }
        }

        /// <summary>
        /// Being public and static, it can be replaced to change which window type pages create.
        /// The default builds a plain AppWindowForms.
        /// </summary>
        public static IAppWindowFormsFactory AppWindowFormsFactory = new AppWindowFormsFactoryImp();
        class AppWindowFormsFactoryImp : IAppWindowFormsFactory
        {
            public AppWindowForms CreateAppWindow(MultiAppWindow.EID id, AppWindowContentPage cp)
            {
                return new AppWindowForms(id, cp);
            }
        }

        public PriroRel.Code.FtvBackgroudManager BackgroudManager;
        internal PriroRel.Code.FocusManagerForms FocusManager;
        public IFtvOsWindowApi OsWindowApi;
        protected AppWindowForms(MultiAppWindow.EID id, AppWindowContentPage cp) : base(id)
        {
            OsWindowApi = new IFtvOsWindowApi();
            AppWindowContentPage = cp;
            ResizingMenuManager = new ResizeMenuPanel(this);
            DispatchKeyEventBack = new UICDispatchKeyEventBack(this);

            BackgroudManager = new Code.FtvBackgroudManager(this);
            FocusManager = new Code.FocusManagerForms(this);
            // Only the main window gets an OSD manager.
            if (id == MultiAppWindow.EID.ID_MAIN)
            { OSD = new PriroRel.OSD.OSDManagerForms(this); }

            VideoPanelManager = new MainForm.VideoPanelManagerForms(this);
            PanelsLayout = new MainForm.PanelsLayoutManagerForms(this);

            LeftMenuPanelManager = new MainForm.LeftMenu.LeftMenuPanelManagerForms(this);

            // Raised last, after every manager above exists, so handlers see a fully built window.
            AppWindowsManager.RaiseInitWindowBase(this, null);

            AppWindowsManager.RaiseInitWindowTopMenu(this, null);
        }



        public override void OnActive()
        {
            OsWindowApi.OnActive();
            base.OnActive();
        }

        public override void OnClose()
        {
            OsWindowApi.OnClose();
            base.OnClose();
        }

        public override void OnResize(double width, double height)
        {
            // The base resize runs first. Then the panel layout scales itself if the window is too
            // small, before its resizing events run.
            base.OnResize(width, height);

            var panels = this.FtvPanelsLayout;
            if (panels != null)
            {
               
                    panels.ScaleIfWindowTooSmall(width, height);
                      panels.BeforeResizingEvents(width, height);
            }
        }


        public override void ApplySkinAndTheme()
        {
            if (FtvPanelsLayout != null && FtvPanelsLayout.MainRootLayout != null)
            { 
            Code.SkinManagerForms._m.ApplySkinsToView(FtvPanelsLayout.MainRootLayout);
            }

            // The Day and Classic schemes pass true to the background theme, and any other scheme
            // passes false.
            bool bDaytTime = UIC.Options.ColorScheme == UIC.Options.EColorScheme.Day || UIC.Options.ColorScheme == UIC.Options.EColorScheme.Classic;
            BackgroudManager.ApplyTheme(bDaytTime);

            // Secondary windows also refresh their skin through the OS bridge.
            if (ID != MultiAppWindow.EID.ID_MAIN)
            {
                OsWindowApi.UpdateSkinForSecondWindow();
            }

            if (OnSkinChange != null) { OnSkinChange(); }
        }
        public override void AfterRotate(double width, double height)
        {
            PanelsLayout.AfterRotate(width, height);
        }

        public override void BackgroudManager_OnChangeMode(EVideoPanelMode mode)
        {
            BackgroudManager.OnChangeMode(mode);
        }

        public override UIC.AppWindows.ChRightDescriptionPanelBase CreateChRightDescriptionPanel()
        {
           return  new PriroRel.LeftMenu.ChRightDescriptionPanel(this);
        }
        public override UIC.MultiChannel.ProgTVMultiChannelManager.IPlaybackPanelBase CreatePlaybackPanel(bool isRadio)
        {
            return  isRadio ? new PlaybackUI.RadioPlaybackPanel(this) : new PlaybackUI.TvPlaybackPanel(this) as UIC.MultiChannel.ProgTVMultiChannelManager.IPlaybackPanelBase;
        }

        public override void AsyncCloseWindow()
        {
            OsWindowApi.AsyncCloseWindow();
        }


        /// <summary>
        /// Sums X and Y of the view and each ancestor up to, but not including, the root layout.
        /// Example: a view at (10, 5) inside a panel at (100, 50) on the root gives (110, 55). If a
        /// parent that is not a View ends the chain before the root, the partial sum is returned.
        /// </summary>
        public Point GetWindowPositionOrView(Xamarin.Forms.View cur)
        {
            double xx = 0;
            double yy = 0;

            var root = (PanelsLayout as PanelsLayoutManagerForms).MainRootLayout;

            while (cur != root)
            {
                yy += (float)cur.Y;
                xx += (float)cur.X;
                cur = cur.Parent as View;
                if (cur == null) { break; }
            }

            return new Point(xx, yy);
        }
    }
}
