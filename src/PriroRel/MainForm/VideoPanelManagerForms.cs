/*
 * Swaps the content shown in the bottom OSD host of PanelsLayoutManagerForms. CreateAndSetPanel
 * tears down the current panel, picks a new one by mode through CreateBasePanel, builds its view
 * from the saved instance state and sets it as the host content, all inside one batch. The
 * instance state is then cleared, so it is used by one creation only. When the new view first
 * reports a size change, V_SizeChanged unhooks itself and calls AfterCreatePanel once.
 */
using System;
using UIC.VideoPanels;
using UIC.AppWindows;
using PriroRel.VideoPanels;
using PriroRel.UIEpg;
using PriroRel.UIScheduler;
using PriroRel.ChannelsRelations;
using NoPCL;
using Xamarin.Forms;
using PriroRel.MyViews;

namespace PriroRel.MainForm
{    
    class VideoPanelManagerForms : VideoPanelManager
    {
        public UIC.AppWindows.BaseVideoPanel VideoPanel { get { return _VideoPanel; } }

        public VideoPanelManagerForms(UIC.AppWindows.AppWindow uicWindows) : base (uicWindows)
        {

        }

        /// <summary>
        /// Radio and top radio modes both map to RadioContentPanel. The extra-width panel is built
        /// only when the display allows it and is in landscape. NoContent and unknown modes return
        /// null, leaving the host empty.
        /// </summary>
        protected virtual BaseVideoPanel CreateBasePanel(EVideoPanelMode mode, UIC.AppWindows.MenuPanelInitParams imps)
        {
            switch (mode)
            {
                case EVideoPanelMode.TeleText:
                    return new TeletextVideoPanelForms(OwnerAppWindow);
                case EVideoPanelMode.SmallestInfoForAndroidPiP:
                    return new SmallestInfoForAndroidPiPForms(OwnerAppWindow);
                case EVideoPanelMode.EpgListPanel:
                    return new PriroRel.UIEpg.EpgListPanel(OwnerAppWindow);
                case EVideoPanelMode.ChannelsRelationsPanel:
                    return new ChannelsRelations.ChannelsRelationsPanel(OwnerAppWindow, imps);
                case EVideoPanelMode.SchedulerTaskListPanel:
                    return new UIScheduler.SchedulerTaskListPanel(OwnerAppWindow);
                case EVideoPanelMode.RadioContentPanel:
                    return new RadioContentPanel(OwnerAppWindow);
                case EVideoPanelMode.RadioTopContentPanel:
                    return new RadioContentPanel(OwnerAppWindow);
                case EVideoPanelMode.TvContentPanel:
                    return new TvContentPanel(OwnerAppWindow);
                case EVideoPanelMode.MenuForPhones:
                    return new PriroRel.VideoPanels.RightOptionsPanelForms(OwnerAppWindow, ELeftPanelMode.C_PLM_OnlyLeftPanel, new UIC.AppWindows.MenuPanelInitParams());
                case EVideoPanelMode.ExtWidthAdditionPanel:
                    return OwnerAppWindow.DisplayState.bIsPossibleForExtWidthPanel && !OwnerAppWindow.DisplayState.IsPortrait ? new ExtWidthAdditionPanel(OwnerAppWindow) : null;
                case EVideoPanelMode.NoContent:
                default:
                    break;
            }

            return null;
        }

        protected override void CreateAndSetPanel(EVideoPanelMode mode, UIC.AppWindows.MenuPanelInitParams imps)
        {
            // The owner's PanelsLayout is cast directly to PanelsLayoutManagerForms to reach its
            // OSD host.
            GradientStackLayout2 hostPanel = ((PanelsLayoutManagerForms)OwnerAppWindow.PanelsLayout)._OsdParentPanel;
            hostPanel.BatchBegin();
            if (_VideoPanel != null)
            {
                // Teardown order: before-destroy, unhook the size handler from the old content,
                // clear the host, then after-destroy.
                _VideoPanel.OnBeforeDestroyView();
                if (hostPanel.Content != null)
                    hostPanel.Content.SizeChanged -= V_SizeChanged;
                hostPanel.ClearChilds();
                _VideoPanel.OnAfterDestroyView();
            }

            _VideoPanel = CreateBasePanel(mode, imps);

            if (_VideoPanel != null)
            {
                // The panel is cast to ICreateView; the saved instance state, if any, is passed to
                // the new view.
                var fv = (_VideoPanel as ICreateView).CreateView(_InstanceState);

                fv.SizeChanged += V_SizeChanged;
                hostPanel.Content = fv;
            }

            hostPanel.BatchCommit();
            _InstanceState = null;
        }

        /// <summary>
        /// One-shot handler: it unhooks itself on the first size change, so AfterCreatePanel runs
        /// once the view has a real size.
        /// </summary>
        void V_SizeChanged(object sender, EventArgs e)
        {
            var view = sender as View;
            if (view != null)
                view.SizeChanged -= V_SizeChanged;
            _VideoPanel.AfterCreatePanel();
        }
    }
}
