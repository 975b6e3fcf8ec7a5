using System;
using System.Collections.Generic;
using TALSALIA.UIC.UIElementModels.TopButtons;
using UIC.AppWindows;
using UIC.UIElementModels;

namespace UIC.LeftMenuPages
{
    // The model of a left menu page, the base of the page models: Create makes the one of the mode. A mode
    // without a model of its own gets this plain page: its caption, no items, OK and Back, nothing handled.
    public class LeftMenuPageModelContext
    {
        // The OK caption of a page without an OK button.
        public const string NO_OK_BUTTON = "\u0001NO_OK_BUTTON";

        public enum EResult
        {
            NONE,
            CLOSE_DIALOG,
        }

        // What a page is created with; FocusedItem is the item to focus (-1: none), the page may change it.
        public class CreateParams
        {
            public ELeftPanelMode Mode;
            public MenuPanelInitParams Params;
            public IGroup Parent;
            public MyBundle State;
            public UIElementModelsViewCreator ViewCreator;
            public AppWindow OwnerAppWindow;
            public bool bRightOptionsMode;
            public int FocusedItem;

            public CreateParams(ELeftPanelMode mode, MenuPanelInitParams imps, IGroup parent, MyBundle state,
                UIElementModelsViewCreator viewCreator, AppWindow wnd, bool bRightOptionsMode, int focusedItem)
            {
                Mode = mode;
                Params = imps;
                Parent = parent;
                State = state;
                ViewCreator = viewCreator;
                OwnerAppWindow = wnd;
                this.bRightOptionsMode = bRightOptionsMode;
                FocusedItem = focusedItem;
            }
        }

        // The modes' own models, by mode (the left menu registers the channel list's; other modes get the plain page).
        public static readonly Dictionary<ELeftPanelMode, Func<CreateParams, LeftMenuPageModelContext>> g_Models = new Dictionary<ELeftPanelMode, Func<CreateParams, LeftMenuPageModelContext>>();

        public static LeftMenuPageModelContext Create(CreateParams p)
        {
            Func<CreateParams, LeftMenuPageModelContext> create;
            return g_Models.TryGetValue(p.Mode, out create) ? create(p) : new LeftMenuPageModelContext(p);
        }

        // The page is a list (its view comes from GetViewObjectForListMode): the channel list.
        public static bool IsListModeDialog(ELeftPanelMode mode)
        {
            return mode == ELeftPanelMode.ChannelListMode;
        }

        // A new page takes the focus.
        public static bool IsNeedFocusAfterCreate(AppWindow wnd, ELeftPanelMode mode)
        {
            return !LeftPanelMode.IsNone(mode);
        }

        protected readonly CreateParams _CreateParams;

        public bool bAfterCreateLeftPanelCalled = false;

        protected LeftMenuPageModelContext(CreateParams p)
        {
            _CreateParams = p;
        }

        public AppWindow OwnerAppWindow { get { return _CreateParams.OwnerAppWindow; } }
        public ELeftPanelMode Mode { get { return _CreateParams.Mode; } }
        public bool bRightOptionsMode { get { return _CreateParams.bRightOptionsMode; } }

        public virtual string GetCaption()
        {
            return Mode.ToString();
        }

        public virtual bool IsNeedButtons() { return true; }
        // null: the default caption ("Button_OK"); NO_OK_BUTTON: no OK button.
        public virtual string GetOKButtomCaptionOrNull() { return null; }
        public virtual string GetCustomButtonCaptionOrNull() { return null; }
        public virtual string GetSecondCustomButtonCaptionOrNull() { return null; }
        // null: the back button's own caption.
        public virtual string GetCancelCaption() { return null; }
        public virtual bool IsCancelBackButton() { return false; }
        public virtual bool IsLeftButtonToBack() { return false; }
        public virtual bool IsNoSleep() { return false; }
        public virtual object GetViewObjectForListMode() { return null; }

        public virtual void AfterCreateLeftPanel() { }
        public virtual void BeforeDestroy() { }

        // OK: CLOSE_DIALOG if the page closed itself.
        public virtual EResult DoSelfOK(bool isHardwareKey) { return EResult.NONE; }
        // True if handled.
        public virtual bool OnCancel() { return false; }
        public virtual bool DoCustomButton() { return false; }
        public virtual bool DoSecondCustomButton() { return false; }
        public virtual bool OnMenuButton() { return false; }
        public virtual bool SendSimpleCommand(EUICSimpleCommands cmd) { return false; }

        public virtual ChList.Node GetCurrentNodeIfChannelList() { return null; }
        public virtual void UpdateNodeIfChannelList(ChList.Node node) { }
        public virtual void OnSaveInstanceState(MyBundle state) { }
        public virtual void OnUpdateOfParameter(MenuPanelInitParams imps) { }
    }
}
