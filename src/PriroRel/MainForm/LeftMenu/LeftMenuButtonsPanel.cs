/*
 * Builds and drives the row of dialog buttons (OK, Back or Cancel, and up to two custom buttons)
 * shown under a left-menu page. AddButtonsPanelToView creates a horizontal row, attaches it to the
 * parent group and creates each button through CreateButton, which appends it to the row, so
 * buttons appear in creation order. A click is first offered to the owner wrapper's
 * OnDialogButton. If that returns false, the window navigates back, or for Back in right-options
 * mode closes the options panel. The constructor subscribes to a static localization event that
 * only OnDestroy removes, so OnDestroy must be called when the panel is discarded.
 */
using CPC.Helpers;
using CPC.Loc;
using UIC.LeftMenuPages;
using PriroRel.MyViews;
using UIC.UIElementModels;
using UIC.Helpers;
using UIC.AppWindows;
using UIC.Actions;

using Xamarin.Forms;
using CPC.Managers;


using PriroRel.MyViews.Helpers;
using PriroRel.FtvAppWindows;
using UIC;

namespace PriroRel.MainForm.LeftMenu
{
    class LeftMenuButtonsPanel
    {
        private StackLayout _ButtonPanelView;
        
        private TextButtonView    _OKButton;
        private TextButtonView    _BackButton;
        private TextButtonView    _CustomButton;
        private TextButtonView    _SecondButton;
        UICLeftMenuFormsWrapper _Owner;
        public AppWindow OwnerAppWindow;
        
        internal StackLayout ButtonPanelView
        {
            get { return _ButtonPanelView; }
        }

        public LeftMenuButtonsPanel(UICLeftMenuFormsWrapper o, AppWindow wnd)
        {
            _Owner = o;
            OwnerAppWindow = wnd;
            UIC.Loc.OnLocalizationChanged += Loc_OnLocalizationChanged;
        }

        /// <summary>
        /// Only the Back caption is refreshed, because its text also depends on whether an OK
        /// button exists; the field stays null until AddButtonsPanelToView runs.
        /// </summary>
        void Loc_OnLocalizationChanged()
        {
            if (_BackButton != null)
            {
                this._BackButton.Text = GetBackCaption();
            }
        }

        /// <summary>
        /// All button fields are cleared first, so a rebuild leaves no references to buttons from
        /// an earlier row and FindButtonByID returns null for buttons this call does not create.
        /// </summary>
        public void AddButtonsPanelToView(IGroup parentView, LeftMenuPageModelContext context, string caption = null, string customCaption = null, string custom2OrNull = null)
        {
            this._CustomButton = null;
            this._OKButton = null;
            this._SecondButton = null;
            this._BackButton = null;
            
            _ButtonPanelView = new StackLayout();
            this._ButtonPanelView.Orientation = StackOrientation.Horizontal;
            this._ButtonPanelView.Margin = new Thickness(0, Dimentions.VerticalDivForButtons, Dimentions.LeftRightBorder, Dimentions.LeftRightBorder);
            this._ButtonPanelView.HorizontalOptions = new LayoutOptions(LayoutAlignment.End, true);
            this._ButtonPanelView.Spacing = Dimentions.ButtonsDiv;

            parentView.AddChild(this._ButtonPanelView);

            

            // OK and Back are both dropped only in right-options mode on the main window. For
            // example, bRightOptionsMode true with ID_MAIN gives false, and any other window or
            // mode gives true.
            bool bAddOkButton = !context.bRightOptionsMode || OwnerAppWindow.ID != UIC.AppWindows.MultiAppWindow.EID.ID_MAIN;
            // Passing NO_OK_BUTTON suppresses OK in every mode. An explicit caption forces OK even
            // when bAddOkButton is false, and null means the localized default.
            if (caption != LeftMenuPageModelContext.NO_OK_BUTTON)
            {
                if (bAddOkButton || caption!=null)
                {
                    if (caption == null)
                    {
                        caption = CPC.Loc.g.GetString("Button_OK");
                    }
                    // OK must be created before Back, because GetBackCaption reads _OKButton to
                    // choose between Cancel and Back.
                    this._OKButton = CreateButton(caption, this.okButton_Click);
                }
            }

            if (bAddOkButton)
            {
                // Back depends only on bAddOkButton, so an explicit OK caption in right-options
                // mode on the main window yields OK with no Back button.
                this._BackButton = CreateButton(GetBackCaption(), this.backButton_Click);
            }
            
            if (!string.IsNullOrEmpty(customCaption))
            {
                this._CustomButton = CreateButton(customCaption, this.customButton_Click);
            }

            if (!string.IsNullOrEmpty(custom2OrNull))
            {
                this._SecondButton = CreateButton(custom2OrNull, this.secondCustomButton_Click);
            }
        }

        private string GetBackCaption()
        {
            return this._OKButton == null ? CPC.Loc.g.GetString("Button_Back") : CPC.Loc.g.GetString("Button_Cancel");
        }

        public void OnDestroy()
        {
            UIC.Loc.OnLocalizationChanged -= Loc_OnLocalizationChanged;
            this._ButtonPanelView = null;
        }


        private TextButtonView CreateButton(string caption, System.Action proc)
        {
            var b = new TextButtonView();
            b.Text = caption;
            b._FormsMyControlHelper.Click += proc;

            // The down-key handler is attached only if the option is set when the button is
            // created; changing the option later does not affect existing buttons.
            if (UIC.Options.bCyclicMoving)
            {
                b._FormsMyControlHelper.MyKeyPress += DownKeyPressProc;
            }
            
            this._ButtonPanelView.Children.Add(b);
            return b;
        }
        
        /// <summary>
        /// Down is marked handled on both press and release, but focus moves to the window's back
        /// button only on press. Other keys are left unhandled.
        /// </summary>
        private void DownKeyPressProc(object sender, UICKeyEventArgs args, ref bool handled)
        {
            if (args.Key == MyKeycode.VK_DOWN)
            {
                if (args.bIsDown)
                {
                    var backButton= OwnerAppWindow.BackButton;
                    if (backButton != null)
                    {
                        backButton.FocusToBackButton();
                    }
                }
                handled = true;
                return;
            }
        }

        /// <summary>
        /// Returns null for values without a field here, such as CANCEL, and for buttons not
        /// created in the last build; the setters below then do nothing.
        /// </summary>
        private TextButtonView FindButtonByID(EMenuPanelDialogButton btn)
        {
            switch (btn)
            {
                case EMenuPanelDialogButton.BACK:
                    return _BackButton;
                case EMenuPanelDialogButton.CUSTOM:
                    return _CustomButton;
                case EMenuPanelDialogButton.CUSTOM_2:
                    return _SecondButton;
                case EMenuPanelDialogButton.OK:
                    return _OKButton;
            }
            return null;
        }

        public void SetButtonText(EMenuPanelDialogButton btn, string text)
        {
            var b = FindButtonByID(btn);
            if (b != null)
            {
                b.Text = text;
            }
        }

        public void SetButtonVisible(EMenuPanelDialogButton btn, bool visible)
        {
            var b = FindButtonByID(btn);
            if (b != null)
            {
                b.IsVisible = visible;
            }
        }

        protected void SetButtonFocus(EMenuPanelDialogButton btn)
        {
            var b = FindButtonByID(btn);
            if (b != null)
            {
                var wnd = OwnerAppWindow as AppWindowForms;
                wnd.FocusManager.DoRequestFocus(b);
            }
        }

        /// <summary>
        /// Each click handler follows the same contract: OnDialogButton returning true means the
        /// owner consumed the click, and false falls back to back-navigation tagged with the
        /// pressed button.
        /// </summary>
        private void okButton_Click()
        {
            if (!this._Owner.OnDialogButton(EMenuPanelDialogButton.OK))
            {
                OwnerAppWindow.IUIMainApi_Back(EBackType.UIC_Back, EMenuPanelDialogButton.OK);
            }
        }

        private void secondCustomButton_Click()
        {
            if (!this._Owner.OnDialogButton(EMenuPanelDialogButton.CUSTOM_2))
            {
                OwnerAppWindow.IUIMainApi_Back(EBackType.UIC_Back, EMenuPanelDialogButton.CUSTOM_2);
            }
        }

        private void customButton_Click()
        {
            if (!this._Owner.OnDialogButton(EMenuPanelDialogButton.CUSTOM))
            {
                OwnerAppWindow.IUIMainApi_Back(EBackType.UIC_Back, EMenuPanelDialogButton.CUSTOM);
            }
        }

        private void backButton_Click()
        {
            // The owner is told CANCEL when the model marks its back button as a cancel. The
            // fallback navigation below still reports BACK.
            EMenuPanelDialogButton bb = _Owner.Model != null && _Owner.Model.IsCancelBackButton() ? EMenuPanelDialogButton.CANCEL : EMenuPanelDialogButton.BACK;
            if (!this._Owner.OnDialogButton(bb))
            {
                // In right-options mode the options panel is closed by a command instead of
                // navigating back.
                if (_Owner.Model != null && _Owner.Model.bRightOptionsMode)
                {
                    OwnerAppWindow.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.Close_OptionsPanel_CancelButton);
                    return;
                }
                OwnerAppWindow.IUIMainApi_Back(EBackType.UIC_Back, EMenuPanelDialogButton.BACK);
            }
        }

    }
}
