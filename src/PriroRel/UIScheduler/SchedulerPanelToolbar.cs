/*
 * Toolbar for the scheduler task panel. It creates an empty button set through WindowButtonsHelper
 * with the SchedulerListPanel owner kind, then adds the base class's main layout to the stack it
 * is given. Its back handler never consumes the press, so the panel lets the caller handle it.
 */
using System.Collections.Generic;
using BaseTypes;
using PriroRel;
using Tools;
using UIC.AppWindows;
using UIC.Helpers;
using UIC.Layouts;
using UIC.PopupDialogs;
using UIC.UIElementModels;
using UIC.UIElementModels.TopButtons;
using Xamarin.Forms;

namespace PriroRel.UIScheduler
{
    class SchedulerPanelToolbar:UIEpg.EpgPanelToolbarBase
    {
        SchedulerTaskListPanel _SchedulerListPanel;

        public SchedulerPanelToolbar(StackLayout view, SchedulerTaskListPanel p):
            base(p.OwnerAppWindow)
        {
            _SchedulerListPanel = p;
            _WindowButtonsHelper = new WindowButtonsHelper();

            _WindowButtonsHelper.Create(new List<TopButtonBase>(),
                _MyMainLayoutGroup, _ButtonBaseParams, WindowButtonsHelper.EOwner.SchedulerListPanel, false);

            view.Children.Add(_MainLayout);
        }

        public bool OnBackPressed()
        {
            return false;
        }
    }
}
