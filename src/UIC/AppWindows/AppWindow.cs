using System;
using UIC.Actions;
using UIC.Helpers;
using UIC.VideoPanels;

namespace UIC.AppWindows
{
    // A window of the program, platform-neutral: it holds the window's managers (video panel, panels layout,
    // left menu, OSD), its display state and the platform's window and mouse APIs, answers the IUIMainApi_*
    // calls of the pages and panels, and dispatches the keys the platform gives it.
    // The platform's window (PriroRel.FtvAppWindows.AppWindowForms) creates the managers and overrides the virtuals.
    public class AppWindow : MultiAppWindow
    {
        // What the key dispatcher asks of the platform's window: focus, popup dialogs, the focused view's keys.
        public interface IDispatchKeyEventBack
        {
            bool DispatchKeyEvent_IsTextInFocus();
            bool DispatchKeyEvent_NotFocused();
            bool DispatchKeyEvent_TryCloseTopDialog();
            bool DispatchKeyEvent_IsAnyPopupDialog();
            bool MyKeyProcessor2(UICKeyEventArgs args);
            bool FocusSearch(bool toLeft);
        }

        public IDispatchKeyEventBack DispatchKeyEventBack { get; set; }

        public DisplayState DisplayState { get; protected set; }

        public VideoPanelManager VideoPanelManager { get; set; }
        public PanelsLayoutManager PanelsLayout { get; set; }
        internal PriroRel.MainForm.LeftMenu.LeftMenuPanelManager LeftMenuPanelManager { get; set; }
        public UIC.OSD.OSDManager OSD { get; set; }
        public LeftPanelMenuCaptionBase LeftMenuPanelCaptionModel { get; set; }

        // Set by the platform (AppWindowsManager.InitWindowBase handlers).
        public IAppMainWindow PlatformDependedWindowApi { get; set; }
        public IAppMouseApi PlatformDependedMouseApi { get; set; }
        public IAppMouseApi MouseManager { get { return PlatformDependedMouseApi; } }

        public AppWindowHeaderApi AppWindowHeaderApi { get; set; }
        // The application header menu (TopMenuAppHeader sets itself), or null.
        public object TopMainMenuApi { get; set; }
        public IBackButton BackButton { get; set; }
        public AutoHideMenuPanel AutoHideMenuPanel { get; private set; }
        public ChRightDescriptionPanelManager ChRightDescriptionPanelManager { get; private set; }
        public ChannelSearchManager ChannelSearchManager { get; private set; }
        public UIChListState UIChListState { get; private set; }
        public VideoTapMode VideoTapMode { get; private set; }

        // Raised after the skin or theme is applied.
        public Action OnSkinChange;

        public AppWindow(EID id) : base(id)
        {
            DisplayState = new DisplayState();
            AppWindowHeaderApi = new AppWindowHeaderApi();
            AutoHideMenuPanel = new AutoHideMenuPanel();
            ChRightDescriptionPanelManager = new ChRightDescriptionPanelManager();
            ChannelSearchManager = new ChannelSearchManager();
            UIChListState = new UIChListState();
            VideoTapMode = new VideoTapMode();
        }

        #region Window events

        public virtual void OnActive()
        {
        }

        public virtual void OnClose()
        {
            if (LeftMenuPanelManager != null)
            {
                LeftMenuPanelManager.OnDestroy();
            }
        }

        // The window got a new size: the panels layout picks its mode for it. The main window's first size shows the TV panel.
        public virtual void OnResize(double width, double height)
        {
            if (PanelsLayout != null)
            {
                PanelsLayout.OnWindowSize(width, height);
            }
            if (OSD != null && VideoPanelManager != null && VideoPanelManager.VideoPanelMode == EVideoPanelMode.Unknown)
            {
                VideoPanelManager.IUIMainApi_SwitchMode(EVideoPanelMode.TvContentPanel, null);
            }
        }

        public virtual void AfterRotate(double width, double height)
        {
            if (PanelsLayout != null)
            {
                PanelsLayout.AfterRotate(width, height);
            }
        }

        public virtual void ApplySkinAndTheme()
        {
            if (OnSkinChange != null) { OnSkinChange(); }
        }

        public virtual void BackgroudManager_OnChangeMode(EVideoPanelMode mode)
        {
        }

        public virtual ChRightDescriptionPanelBase CreateChRightDescriptionPanel()
        {
            return null;
        }

        public virtual UIC.MultiChannel.ProgTVMultiChannelManager.IPlaybackPanelBase CreatePlaybackPanel(bool isRadio)
        {
            return null;
        }

        public virtual void AsyncCloseWindow()
        {
        }

        #endregion

        #region IUIMainApi: what pages and panels ask of the window

        // The left menu's page (Unknown keeps it) and the video panel's mode (Unknown keeps it).
        public void IUIMainApi_SwitchMode(ELeftPanelMode leftMode, EVideoPanelMode videoMode, MenuPanelInitParams imps = null)
        {
            if (VideoPanelManager != null)
            {
                VideoPanelManager.IUIMainApi_SwitchMode(videoMode, imps);
            }
            if (LeftMenuPanelManager != null)
            {
                LeftMenuPanelManager.IUIMainApi_SwitchMode(leftMode, imps);
            }
        }

        // Back from the left page (closes it).
        public void IUIMainApi_Back(EBackType type, EMenuPanelDialogButton button)
        {
            if (LeftMenuPanelManager != null)
            {
                LeftMenuPanelManager.IUIMainApi_Back(type, button);
            }
        }

        public ELeftPanelMode IUIMainApi_GetMenuMode()
        {
            return LeftMenuPanelManager != null ? LeftMenuPanelManager.LeftPanelMode : ELeftPanelMode.None;
        }

        public EMenuMode IUIMainApi_GetMenuSubMode()
        {
            return LeftMenuPanelManager != null ? LeftMenuPanelManager.MenuSubMode : EMenuMode.NONE;
        }

        public EVideoPanelMode IUIMainApi_VideoPanel_GetMode()
        {
            return VideoPanelManager != null ? VideoPanelManager.VideoPanelMode : EVideoPanelMode.Unknown;
        }

        // A command for the left page, then for the video panel.
        public void IUIMainApi_SendSimpleCommand(EUICSimpleCommands cmd)
        {
            if (LeftMenuPanelManager != null && LeftMenuPanelManager._MenuPanel != null && LeftMenuPanelManager._MenuPanel.SendSimpleCommand(cmd))
            {
                return;
            }
            if (VideoPanelManager != null)
            {
                VideoPanelManager.IUIMainApi_SendSimpleCommand(cmd);
            }
        }

        // The user did something: the screen stays on.
        public void IUIMainApi_AnyEventForNotSleep()
        {
            AutoHideMenuPanel.OnKeyEvent();
        }

        #endregion

        #region Keys

        // A key from the platform's window: BACK closes the top popup dialog; otherwise the focused view gets the
        // key, then the OSD, MENU and BACK the open left page or else the video panel, then the video panel's keys;
        // LEFT/RIGHT left unhandled move the focus to the neighbour view. True if consumed.
        public bool DispatchKeyEvent(UICKeyEventArgs args)
        {
            var back = DispatchKeyEventBack;
            if (back == null)
            {
                return false;
            }

            AutoHideMenuPanel.OnKeyEvent();

            if (args.UpdatedKey == MyKeycode.BACK && back.DispatchKeyEvent_IsAnyPopupDialog())
            {
                if (args.bIsDown)
                {
                    return back.DispatchKeyEvent_TryCloseTopDialog();
                }
                return true;
            }

            // A text box keeps LEFT/RIGHT for its cursor (it moves the focus itself at its ends).
            bool textInFocus = back.DispatchKeyEvent_IsTextInFocus();
            if (back.MyKeyProcessor2(args))
            {
                return true;
            }

            bool processByGui = false;
            if (!textInFocus && OSD != null && OSD.OsdOnKeypress(args, ref processByGui))
            {
                return true;
            }
            UicBaseLeftPage page = LeftMenuPanelManager != null ? LeftMenuPanelManager._MenuPanel : null;
            if (args.bIsDown && args.UpdatedKey == MyKeycode.MENU)
            {
                if ((page != null && page.OnMenuButton()) || (VideoPanelManager != null && VideoPanelManager.OnMenuButton(false)))
                {
                    return true;
                }
            }
            if (args.bIsDown && args.UpdatedKey == MyKeycode.BACK)
            {
                if (page != null)
                {
                    if (!page.OnBackPressed(true))
                    {
                        IUIMainApi_Back(EBackType.UIC_Back, EMenuPanelDialogButton.BACK);
                    }
                    return true;
                }
                if (VideoPanelManager != null && VideoPanelManager.OnBackPressed(EBackType.UIC_Back, true))
                {
                    return true;
                }
            }
            if (VideoPanelManager != null && VideoPanelManager.OnKeyPress(args))
            {
                return true;
            }

            if (!args.bIsDown || textInFocus || back.DispatchKeyEvent_NotFocused())
            {
                return false;
            }

            switch (args.UpdatedKey)
            {
                case MyKeycode.DPAD_LEFT:
                    return back.FocusSearch(true);
                case MyKeycode.DPAD_RIGHT:
                    return back.FocusSearch(false);
            }
            return false;
        }

        #endregion
    }
}
