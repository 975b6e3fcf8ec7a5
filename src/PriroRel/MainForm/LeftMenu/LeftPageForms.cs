/*
 * Xamarin.Forms left-menu page: LeftPageForms forwards lifecycle and command calls to a
 * UICLeftMenuFormsWrapper, which builds the views and holds the page model. CreateView creates the
 * model, then either uses the parent group directly for list-mode dialogs or wraps it in a
 * ScrollView with a buttons panel and key navigation. Much of the setup waits for layout:
 * size-changed handlers on the parent and on the list insert the list view, run the model's
 * AfterCreateLeftPanel once and request focus. Teardown is OnBeforeDestroy then OnDestroy, and
 * OnDestroy repeats the first step's work if it was skipped. MyBundleForms keeps saved state in
 * the application's Properties dictionary.
 */
using System;
using UIC.UIElementModels;
using UIC.LeftMenuPages;
using UIC.AppWindows;
using UIC.Helpers;
using Xamarin.Forms;
using PriroRel.FtvAppWindows;
using ChList;
using TALSALIA.UIC.UIElementModels.TopButtons;
using JalneRia;
using PriroRel.UIElements;

namespace PriroRel.MainForm.LeftMenu
{
    /// <summary>
    /// Thin page adapter. Lifecycle, focus and command calls go to the wrapper, and the state and
    /// node calls return defaults when the wrapper has no model.
    /// </summary>
    class LeftPageForms : UicBaseLeftPage
    {
        UICLeftMenuFormsWrapper _UICLeftMenuFormsWrapper;

        /// <summary>
        /// Assigned from outside. ContainerOnDestroy only destroys it when it has been set.
        /// </summary>
        public ViewContainer ViewContainer = null;

        public LeftPageForms(MenuPanelInitParams imps, ELeftPanelMode mode, AppWindow wnd, bool bRightOptionsMode = false)
        {
            _UICLeftMenuFormsWrapper = new UICLeftMenuFormsWrapper(imps, mode, bRightOptionsMode, wnd);
        }

        public View CreateView(MyBundle state, IGroup menuPlace)
        {
            return _UICLeftMenuFormsWrapper.CreateView(state, menuPlace);
        }

        public override void OnBeforeDestroy()
        {
            _UICLeftMenuFormsWrapper.OnBeforeDestroy();
        }

        public override void OnDestroy()
        {
            _UICLeftMenuFormsWrapper.OnDestroy();
        }

        public override void AfterAddView()
        {
            _UICLeftMenuFormsWrapper.AfterAddView();
        }


        protected override bool OnDialogButton(EMenuPanelDialogButton btn, bool isHardwareKey)
        {
            return _UICLeftMenuFormsWrapper.OnDialogButton(btn, isHardwareKey);
        }

        public bool FindFocus()
        {
            return _UICLeftMenuFormsWrapper.FindFocus();
        }

        public bool IsChannelList()
        {
            return _UICLeftMenuFormsWrapper.IsChannelList();
        }


        public override void ContainerOnDestroy()
        {
            if (ViewContainer != null)
            { 
                ViewContainer.OnDestroy();
            }
        }

        public override bool SendSimpleCommand(EUICSimpleCommands cmd)
        {
            return _UICLeftMenuFormsWrapper.SendSimpleCommand(cmd);
        }

        public override string GetCaption()
        {
            return _UICLeftMenuFormsWrapper.Model.GetCaption();
        }

        protected override bool IsCancelBackButton()
        {
            // Without a model there is no cancel-back behaviour, so this returns false.
            return _UICLeftMenuFormsWrapper.Model != null && _UICLeftMenuFormsWrapper.Model.IsCancelBackButton();
        }


        public override Node GetCurrentNodeIfChannelList()
        {
            if (_UICLeftMenuFormsWrapper.Model == null)
                return null;
            return _UICLeftMenuFormsWrapper.Model.GetCurrentNodeIfChannelList();
        }

        public override void UpdateNodeIfChannelList(Node node)
        {
            if (_UICLeftMenuFormsWrapper.Model != null)
            { _UICLeftMenuFormsWrapper.Model.UpdateNodeIfChannelList(node); };
        }


        public override void OnSaveInstanceState(MyBundle state)
        {
            if (_UICLeftMenuFormsWrapper.Model != null)
                _UICLeftMenuFormsWrapper.Model.OnSaveInstanceState(state);
        }


        public override void OnUpdateOfParameter(MenuPanelInitParams imps)
        {
            _UICLeftMenuFormsWrapper.OnUpdateOfParameter(imps);
        }

        public override bool OnMenuButton() // true if handled
        {
            // The model gets the menu button first. Only when it does not handle it does the base
            // page try.
            if (_UICLeftMenuFormsWrapper.Model != null && _UICLeftMenuFormsWrapper.Model.OnMenuButton())
            { return true; }
           
            return base.OnMenuButton();
        }

    }

    /// <summary>
    /// Implements the buttons-control and page-owner interfaces, so the view creator and the model
    /// can set button text, visibility and focus through this wrapper.
    /// </summary>
    class UICLeftMenuFormsWrapper : UIElementModelsViewCreator.IButtonsControl, UIElementModelsViewCreator.ILeftMenuPageOwnerApi
    {
        /// <summary>
        /// Every instance reads and writes the same Application.Current.Properties entries, keyed
        /// by name.
        /// </summary>
        public class MyBundleForms : MyBundle
        {
            public MyBundleForms() { }

            public override void PutString(string name, string value)
            {
                Xamarin.Forms.Application.Current.Properties[name] = value;
            }

            public override string GetString(string name, string defValue)
            {

                object ret = "";
                // A missing key returns the default. A key holding a value of another type throws
                // on the cast below.
                if (!Xamarin.Forms.Application.Current.Properties.TryGetValue(name, out ret))
                { return defValue; };
                return (string)ret;
            }

            public override void PutBoolean(string name, bool value)
            {
                Xamarin.Forms.Application.Current.Properties[name] = value;
            }
            public override bool GetBoolean(string name, bool defValue)
            {

                object ret = "";
                if (!Application.Current.Properties.TryGetValue(name, out ret))
                { return defValue; };
                return (bool)ret;

            }

            public override void PutInt(string name, int value)
            {
                Xamarin.Forms.Application.Current.Properties[name] = value;
            }

            public override int GetInt(string name, int defValue)
            {

                object ret = "";
                // Same rule as the other getters: a missing key gives the default, and a non-int
                // value throws on the cast.
                if (!Application.Current.Properties.TryGetValue(name, out ret))
                { return defValue; };
                return (int)ret;

            }
        }

        /// <summary>
        /// Null before CreateView and after OnDestroy. Several members check it before use.
        /// </summary>
        LeftMenuPageModelContext _Model = null;

        ELeftPanelMode _Mode;
        MenuPanelInitParams _Params;

        public LeftMenuPageModelContext Model
        {
            get { return _Model; }
        }

        public ELeftPanelMode Mode { get { return _Mode; } }

        IGroup _Parent;

        /// <summary>
        /// Key navigation over the menu items. It is created only on the non-list path of
        /// CreateView and stays null otherwise.
        /// </summary>
        protected PriroRel.LeftMenu.MenuListKeyImp _MenuListKeyImp = null;

        View _MainLayout = null;
        View _ListView = null;
        LeftMenuButtonsPanel _ButtonsPanel = null;


        /// <summary>
        /// Focused item index carried between CreateView calls. It is passed into the model's
        /// create parameters and read back afterwards, and -1 means none.
        /// </summary>
        int _InitFocusedIndex = -1;
        public bool bRightOptionsMode = false;
        internal UICLeftMenuFormsWrapper(MenuPanelInitParams p, ELeftPanelMode mode, bool bRightOptionsMode, AppWindow wnd)
        {
            this._Mode = mode;
            this._Params = p;
            _ButtonsPanel = new LeftMenuButtonsPanel(this,wnd);
            this.bRightOptionsMode = bRightOptionsMode;
        }

        public LeftMenuButtonsPanel ButtonsPanel { get { return _ButtonsPanel; } }

        /// <summary>
        /// Set by OnBeforeDestroy or OnDestroy and cleared by CreateView. While set, AfterAddView,
        /// SendSimpleCommand and buttons-panel additions do nothing.
        /// </summary>
        bool _bBeforeDestroy = false;


        public View CreateView(MyBundle state, IGroup menuPlace)
        {
            _bBeforeDestroy = false;

            // A channel list reuses the supplied group. Other pages get a new vertical grid group
            // as their parent.
            if (IsChannelList())
            { _Parent = menuPlace; }
            else
            {
                DefaultFrameworkGrid rootLayout = new DefaultFrameworkGrid("UICLeftMenuWrapper.g");
                rootLayout.VerticalOptions = LayoutOptions.FillAndExpand;
                _Parent = new MyGridGroupVert(rootLayout);
            }
            LeftMenuPageModelContext.CreateParams p = new LeftMenuPageModelContext.CreateParams(_Mode, _Params, _Parent, state,
                                                                              new UIElementModelsViewCreator(_Parent, this, this),
                                                                              _ButtonsPanel.OwnerAppWindow,
                                                                              bRightOptionsMode,
                                                                              _InitFocusedIndex  );

            _Model = LeftMenuPageModelContext.Create(p);
            // Read back after Create, so a later CreateView starts with the index the model
            // settled on.
            _InitFocusedIndex = p.FocusedItem;

            // List-mode dialogs put the list directly in the stretched parent. If the parent
            // already has a height the list is inserted now, otherwise the size-changed handler
            // inserts it.
            if (LeftMenuPageModelContext.IsListModeDialog(_Mode))
            {
                (_Parent.IGroup_GetParent() as View).VerticalOptions = LayoutOptions.FillAndExpand;
                _MainLayout = _Parent.IGroup_GetParent() as View;
                if ((_Parent.IGroup_GetParent() as View).Height > 0)
                {
                    TryAddListToParentIfNeed();
                }
            }
            else
            {
                // Other pages scroll their items, with right padding equal to the platform
                // scroll-bar width to leave room for the bar.
                ScrollView scroll = new ScrollView();

                (_Parent.IGroup_GetParent() as Xamarin.Forms.View).VerticalOptions = LayoutOptions.Fill;
                scroll.VerticalOptions = LayoutOptions.FillAndExpand;
                scroll.HorizontalOptions = LayoutOptions.FillAndExpand;
                scroll.Content = _Parent.IGroup_GetParent() as View;
                scroll.Padding = new Thickness(0, 0, FtvPlatformDepended.PlatformUI.ScrollBarWidth(), 0);

                AddButtonsPanelToViewIfNeed(_Model, _Parent);

                _MenuListKeyImp = new PriroRel.LeftMenu.MenuListKeyImp(_Parent,
                                                                      !bRightOptionsMode,
                                                                      false,
                                                                      ButtonsPanel.ButtonPanelView,
                                                                      _Model.IsLeftButtonToBack(),
                                                                      _Model.OwnerAppWindow
                                                                      );

                // A non-empty cancel caption from the model replaces the CANCEL button text.
                String cap = _Model.GetCancelCaption();
                if (!string.IsNullOrEmpty(cap))
                {
                    SetButtonText(EMenuPanelDialogButton.CANCEL, cap);
                }

                _MainLayout = scroll;
            }
            // Keeps the screen on for this wrapper. It is released in OnBeforeDestroy or
            // OnDestroy.
            if (_Model != null && _Model.IsNoSleep())
            {
                UIC.DisplayState.SetKeepScreenOn(this, true);
            }

            if (IsChannelList())
            {
                TryAddListToParentIfNeed();
                _MainLayout = _Parent.IGroup_GetChild(0) as View;
            }

            // Subscribes before checking the height. If the parent is already laid out, the
            // handler runs at once instead of waiting for a later size change.
            var parent = _Parent.IGroup_GetParent() as View;
            parent.SizeChanged += _Parent_SizeChanged;
            if (parent.Height > 0)
                _Parent_SizeChanged(parent, null);

            return _MainLayout;
        }

        /// <summary>
        /// Until the list view exists, the work is posted to the UI thread: insert the list, run
        /// AfterCreateLeftPanel once, then request focus on the list, or on the main layout if no
        /// list was produced.
        /// </summary>
        private void _Parent_SizeChanged(object sender, EventArgs e)
        {
            if (_ListView == null)
            {
                CPC.PlatformDepended.Sync.UIRunAsync(() =>
                {
                    // OnDestroy may have cleared the model before the posted action runs.
                    if (_Model != null)
                    {
                        TryAddListToParentIfNeed();
                        if (!_Model.bAfterCreateLeftPanelCalled)
                        {
                            _Model.bAfterCreateLeftPanelCalled = true;
                            _Model.AfterCreateLeftPanel();
                        }
                        if (_Model.OwnerAppWindow.LeftMenuPanelManager != null &&  LeftMenuPageModelContext.IsNeedFocusAfterCreate(_Model.OwnerAppWindow, _Model.OwnerAppWindow.LeftMenuPanelManager.LeftPanelMode) &&
                            IsNeedFocusOnInit) 
                        {
                            (_Model.OwnerAppWindow as AppWindowForms).FocusManager.DoAsyncRequestFocus(_ListView == null ? _MainLayout : _ListView);
                        }
                            

                    }
                });
                return;
            }
           


            // With the list present, the first-layout work runs once, as soon as the list has a
            // width.
            if (!_Model.bAfterCreateLeftPanelCalled && _ListView.Width > 0)
            {
                _Model.bAfterCreateLeftPanelCalled = true;
                AfterAddView();
                _Model.AfterCreateLeftPanel();
            }

            SetMaxListViewHeightIfNeed();

            if (IsNeedFocusOnInit)
            {
                (_Model.OwnerAppWindow as AppWindowForms).FocusManager.DoAsyncRequestFocus(_ListView);
            }
        }

        void SetMaxListViewHeightIfNeed()
        {
        }

        /// <summary>
        /// No initial focus while channel search is showing or in right-options mode.
        /// </summary>
        bool IsNeedFocusOnInit
        {
            get { 
                return  !_Model.OwnerAppWindow.ChannelSearchManager.IsSeachModeVisible() && !bRightOptionsMode; }
        }



        /// <summary>
        /// Returns true only when it inserts the list. It returns false without a model, when the
        /// parent already has children, or when the model offers no list view, so a non-empty
        /// parent is left as it is.
        /// </summary>
        bool TryAddListToParentIfNeed()
        {
            if (_Model == null)
            { return false; }
            if (_Parent.GetChildCount() > 0)
            {
                return false;
            }

            _ListView = _Model.GetViewObjectForListMode() as View;
            if (_ListView == null)
                return false;

            _ListView.VerticalOptions = LayoutOptions.FillAndExpand;
            _ListView.HorizontalOptions = LayoutOptions.FillAndExpand;

            SetMaxListViewHeightIfNeed();

            // Subscribes before the list joins the parent, so the list's first size change is
            // seen.
            _ListView.SizeChanged += _ListView_SizeChanged;

            _Parent.ClearChilds();
            _Parent.AddStarChild(_ListView);

            return true;
        }

        private void _ListView_SizeChanged(object sender, EventArgs e)
        {
            // Exceptions are logged and swallowed, so a failure here does not escape the
            // size-changed event.
            try
            {
                if (_ListView != null)
                {
                    // Same once-only first-layout step as in _Parent_SizeChanged. The shared model
                    // flag keeps either handler from repeating it.
                    if (!_Model.bAfterCreateLeftPanelCalled && _ListView.Width > 0)
                    {
                        _Model.bAfterCreateLeftPanelCalled = true;
                        AfterAddView();
                        _Model.AfterCreateLeftPanel();
                    }

                    double height = _ListView.Height;
                    // A list taller than the screen height plus 10 is logged. Example: with a
                    // screen height of 720, a 900-high list is logged and, on Android only, its
                    // HeightRequest is clamped to the parent's height.
                    if (height > _Model.OwnerAppWindow.DisplayState.ScreenHeightDip + 10)
                    {
                        CPC.UILog.Log("Error! ListView too large " + ((int)height).ToString());

                        if (Device.RuntimePlatform == Device.Android)
                            _ListView.HeightRequest = (_Parent.IGroup_GetParent() as View).Height;
                    }
                }
            }
            catch (Exception ex)
            { CPC.UILog.Log("_ListView_SizeChanged Crash! " + ex.ToString()); }
        }

        /// <summary>
        /// This may run before layout is complete. It returns early once teardown has started, or
        /// in list mode before the list exists; _Parent_SizeChanged and _ListView_SizeChanged call
        /// it again later.
        /// </summary>
        public void AfterAddView()
        {
            if (_bBeforeDestroy)
                return;

            try
            {
                // Button widths are recomputed against the main layout using the panel's spacing.
                // This is skipped for channel lists.
                if (_ButtonsPanel.ButtonPanelView != null && !IsChannelList())
                {
                    PriroRel.PopupDialogs.PopupBaseUIElementsDlg.UpdateButtonsWidths2(_MainLayout,
                                                                                               _ButtonsPanel.ButtonPanelView,
                                                                                              false,
                                                                                              _ButtonsPanel.ButtonPanelView.Spacing
                                                                                              );
                }
                bool isListMode = LeftMenuPageModelContext.IsListModeDialog(_Mode);
                if (isListMode && _ListView == null)
                {
                    return;
                }
                // Runs the model's AfterCreateLeftPanel only once the parent has a width, and only
                // if the model flag is not yet set.
                if (!_Model.bAfterCreateLeftPanelCalled && (_Parent.IGroup_GetParent() as View).Width > 0)
                {
                    _Model.AfterCreateLeftPanel();
                    _Model.bAfterCreateLeftPanelCalled = true;
                }

                // Initial focus is set only when a remote control is present.
                if (UIC.Managers.InputTypeManager.bRcPressent)
                {
                    // Устанавливаем фокус соответственно параметру
                    if (!isListMode)
                    {
                        // A saved index inside the child range focuses that child when initial
                        // focus is allowed. Example: index 2 with 5 children focuses child 2, but
                        // index 5 falls to the else branch. There, outside right-options mode, the
                        // first item is selected, or the back button is focused when there are no
                        // items.
                        if (_InitFocusedIndex >= 0 && _Parent.GetChildCount() > _InitFocusedIndex)
                        {
                            if (IsNeedFocusOnInit)
                            {
                                (_Model.OwnerAppWindow as AppWindowForms).FocusManager.DoAsyncRequestFocus(_Parent.IGroup_GetChild(_InitFocusedIndex) as View);
                            }
                        }
                        else
                        {
                            if (!bRightOptionsMode && !FindFocus() && _Model.OwnerAppWindow.BackButton != null)
                            {
                                _Model.OwnerAppWindow.BackButton.FocusToBackButton();
                            }
                        }
                    }

                    else
                    {
                        // In list mode the main layout itself receives the focus request.
                        if (IsNeedFocusOnInit)
                        {
                            (_Model.OwnerAppWindow as AppWindowForms).FocusManager.DoAsyncRequestFocus(_MainLayout);
                        }
                    }
                }
            }
            catch (Exception ex)
            { CPC.UILog.Log("AfterAddView Crash! " + ex.ToString()); }
        }

        /// <summary>
        /// Selects item 0, scrolled to the top. Returns false when there is no key helper or no
        /// items.
        /// </summary>
        public bool FindFocus()
        {
            if (_MenuListKeyImp != null && _MenuListKeyImp.IBaseListKeyImpOwner_GetItemCount() > 0)
            {
                _MenuListKeyImp.IBaseListKeyImpOwner_SelectItem(0, EEnsureVisibleMode.TOP);
                return true;
            }
            return false;
        }


        public bool IsChannelList()
        {
            return false;
        }


        /// <summary>
        /// The model gets the command first. Otherwise, when key navigation exists, CHANNEL_LAST
        /// and CHANNEL_FIRST jump to the last or first item. Returns false once teardown has begun
        /// or when there is no model.
        /// </summary>
        public bool SendSimpleCommand(EUICSimpleCommands cmd)
        {
            if (_bBeforeDestroy || _Model == null)
                return false;

            if (_Model.SendSimpleCommand(cmd))
                return true;

            if (_MenuListKeyImp != null)
            {
                switch (cmd)
                {
                    case EUICSimpleCommands.CHANNEL_LAST:
                        _MenuListKeyImp.GotoLastItem();
                        return true;

                    case EUICSimpleCommands.CHANNEL_FIRST:
                        _MenuListKeyImp.IBaseListKeyImpOwner_SelectItem(0, EEnsureVisibleMode.TOP);
                        return true;
                }
            }
            return false;
        }



        /// <summary>
        /// Maps each dialog button to the model's handler. OK reports true only when the model asks
        /// to close the dialog, and any exception is logged and reported as unhandled.
        /// </summary>
        public bool OnDialogButton(EMenuPanelDialogButton btn, bool isHardwareKey = false)
        {
            try
            {
                switch (btn)
                {
                    case EMenuPanelDialogButton.CANCEL:
                        return _Model.OnCancel();

                    case EMenuPanelDialogButton.CUSTOM:
                        return _Model.DoCustomButton();

                    case EMenuPanelDialogButton.CUSTOM_2:
                        return _Model.DoSecondCustomButton();

                    case EMenuPanelDialogButton.OK:
                        if (_Model.DoSelfOK(isHardwareKey) == LeftMenuPageModelContext.EResult.CLOSE_DIALOG)
                        {
                            return true;
                        }
                        break;
                }
                return false;
            }
            catch (Exception ex)
            {
                CPC.UILog.Log("Error OnDialogButton Crash :" + ex.ToString());
                return false;
            }
        }

        public void SetButtonVisible(EMenuPanelDialogButton btn, bool visible)
        {
            _ButtonsPanel.SetButtonVisible(btn, visible);
        }

        public void SetButtonText(EMenuPanelDialogButton btn, String text)
        {
            _ButtonsPanel.SetButtonText(btn, text);
        }

        public void OnUpdateOfParameter(MenuPanelInitParams imps)
        {
            // The stored parameters are also used by the next CreateView, not only passed to the
            // current model.
            _Params = imps;
            if (_Model != null)
                _Model.OnUpdateOfParameter(imps);
        }

        /// <summary>
        /// First teardown step: it stops parent size handling, releases keep-screen-on and lets the
        /// model prepare. The flag makes later AfterAddView and command calls do nothing.
        /// </summary>
        public void OnBeforeDestroy()
        {
            _bBeforeDestroy = true;

            (_Parent.IGroup_GetParent() as View).SizeChanged -= _Parent_SizeChanged;

            UIC.DisplayState.SetKeepScreenOn(this, false);

            if (_Model != null) { _Model.BeforeDestroy(); }

        }

        public void OnDestroy()
        {
            // If OnBeforeDestroy was skipped, the same steps run here, so they happen once either
            // way.
            if (!_bBeforeDestroy)
            {
                (_Parent.IGroup_GetParent() as View).SizeChanged -= _Parent_SizeChanged;
                UIC.DisplayState.SetKeepScreenOn(this, false);
                if (_Model != null) { _Model.BeforeDestroy(); }
                _bBeforeDestroy = true;

            }
            // Hides the virtual keyboard, destroys key navigation and the buttons panel, and drops
            // the view and model references.
            UIC.PlatformDepended.API.VirtKeyboard.HideKeyboardForActivity(null);

            if (_MenuListKeyImp != null) { _MenuListKeyImp.OnDestroy(); }
            _Parent = null;
            _MainLayout = null;
            _ListView = null;
            _ButtonsPanel.OnDestroy();

            _Model = null;
            _MenuListKeyImp = null;
        }


        /// <summary>
        /// Focuses the child at the given index immediately, unlike the asynchronous requests used
        /// during setup. Nothing is focused while channel search is showing.
        /// </summary>
        public void ILeftMenuPageOwnerApi_SetFocus(int index)
        {
            if (_Parent != null && !_Model.OwnerAppWindow.ChannelSearchManager.IsSeachModeVisible())
            {
                (_Model.OwnerAppWindow as AppWindowForms).FocusManager.DoRequestFocus(_Parent.IGroup_GetChild(index) as View);
            }
        }

        public void ILeftMenuPageOwnerApi_UpdateAfterVisibleChange()
        {
            // Refreshes key navigation with the current children and buttons panel after item
            // visibility changes.
            if (_Parent != null && _MenuListKeyImp != null)
            {
                _MenuListKeyImp.Update(_Parent, _ButtonsPanel.ButtonPanelView);
            }
        }

        public void ILeftMenuPageOwnerApi_AddButtonsTo(LeftMenuPageModelContext context, IGroup panel)
        {
            AddButtonsPanelToViewIfNeed(context, panel);
        }

        public nint GetParentWndForDialog()
        {
            return IntPtr.Zero;
        }

        /// <summary>
        /// Adds the buttons panel with the model's OK and custom captions. This happens only before
        /// teardown and only when the model says buttons are needed.
        /// </summary>
        void AddButtonsPanelToViewIfNeed(LeftMenuPageModelContext context, IGroup parent)
        {
            if (!_bBeforeDestroy && _ButtonsPanel != null)
            {
                if (context.IsNeedButtons())
                {
                    _ButtonsPanel.AddButtonsPanelToView(parent, context,
                        context.GetOKButtomCaptionOrNull(), context.GetCustomButtonCaptionOrNull(), context.GetSecondCustomButtonCaptionOrNull());
                }
            }
        }
    }
}
