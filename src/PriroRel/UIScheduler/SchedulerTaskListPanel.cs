/*
 * Panel that stacks the scheduler toolbar above the task list and handles the menu button and
 * left/right keys. CreateView builds both parts and subscribes the list to
 * SchedulerProcessor.OnUpdateSchedulerList, AfterCreatePanel fills the list once, and
 * OnBeforeDestroyView unsubscribes and clears the list view, so CreateView has to run first. The
 * menu button switches the window to the menu shown over playback, and left or right moves focus
 * to the menu on the side set by RightMenuMode.
 */
using System;
using BaseTypes;
using CPC.Scheduler;
using Tools;
using UIC;
using UIC.AppWindows;
using UIC.Helpers;
using UIC.UIElementModels;
using Xamarin.Forms;

namespace PriroRel.UIScheduler
{
    class SchedulerTaskListPanel :
        PriroRel.VideoPanels.BaseVideoPanelForms,
        IUIKeyEvent
    {
        SchedulerListView       _SchedulerListView;
        SchedulerPanelToolbar   _Toolbar;

        public SchedulerTaskListPanel(AppWindow wnd):base(wnd)
        {
        }

        /// <summary>
        /// Before CreateView there is no toolbar and the press is not handled.
        /// </summary>
        public override bool OnBackPressed(EBackType bt, bool isHardwareKey)
        {
            if (_Toolbar == null)
                return false;
            return _Toolbar.OnBackPressed();
        }

        public override bool OnMenuButton(bool fromBindedKey)
        {
            // The menu starts from the current playback channel, unless the UI channel tree is on
            // a radio list, in which case that node is used instead.
            MenuPanelInitParams menuParams = new MenuPanelInitParams(EMenuMode.TopButtonsWithInfoAndAdditionalButton);
            menuParams._SetChannelParams = CPC.Engines.CurrentChannelStore.CurrentPlaybackChannelParams;
            if (OwnerAppWindow.UIChListState.CurrentNode != null && OwnerAppWindow.UIChListState.CurrentNode.Type == ChList.Node.EType.RadioList)
            {
                menuParams._SetChannelParams = new CPC.Engines.SetChannelParams(OwnerAppWindow.UIChListState.CurrentNode, false);
            }
            OwnerAppWindow.IUIMainApi_SwitchMode(ELeftPanelMode.TVPanel, EVideoPanelMode.MenuOnPlayingSurface, menuParams);
            return true;
        }

        StackLayout _MainLayout = new StackLayout();
        
        public override Xamarin.Forms.View CreateView(MyBundle state)
        {
            _MainLayout.VerticalOptions = LayoutOptions.FillAndExpand;

            _Toolbar = new SchedulerPanelToolbar(_MainLayout, this);

            _SchedulerListView = new SchedulerListView(OwnerAppWindow);
            View v=_SchedulerListView.OnCreate(true);
            v.VerticalOptions = LayoutOptions.FillAndExpand;

            _MainLayout.Children.Add(v);
            // Key events from the list are routed to this panel's IUIKeyEvent methods.
            _SchedulerListView._ListView.UIKeyEvent = this;

            // Static event subscription; it is removed in OnBeforeDestroyView, otherwise it keeps
            // the list view referenced.
            SchedulerProcessor.OnUpdateSchedulerList += _SchedulerListView.OnUpdateList;

            return _MainLayout;
        }

        public override void AfterCreatePanel()
        {
            // Fills the list before the base setup; null sender and args are accepted because
            // OnUpdateList does not read them.
            _SchedulerListView.OnUpdateList(null, null);
            base.AfterCreatePanel();
        }

        public override void OnBeforeDestroyView()
        {
            SchedulerProcessor.OnUpdateSchedulerList -= _SchedulerListView.OnUpdateList;

            _SchedulerListView.OnBeforeDestoryView();
            if (_Toolbar != null)
            {
                _Toolbar.OnDestroy();
            }
        }

        public override void OnAfterDestroyView()
        {
            if (_MainLayout != null)
            {
                _MainLayout = null;
            }
        }
        
        /// <summary>
        /// ClearAll enable and disable commands are reported as handled with no action; every other
        /// command returns false.
        /// </summary>
        public override bool SendSimpleCommand(EUICSimpleCommands cmd)
        {
            switch (cmd)
            {
                case EUICSimpleCommands.ClearAllEnabled:
                    return true;

                case EUICSimpleCommands.ClearAllDisabled:
                    return true;
            }
            return false;
        }

        public void IUIKeyEvent_OnRight()
        {
            if (UIC.Options.RightMenuMode)
            {
                OwnerAppWindow.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.FocusToMenu);
            }

        }

        public void IUIKeyEvent_OnLeft()
        {
            if (!UIC.Options.RightMenuMode)
            {
                OwnerAppWindow.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.FocusToMenu);
            }
        }

        public void IUIKeyEvent_OnFocus()
        {
        }
    }
}
