/*
 * Xamarin.Forms implementation of the left menu panel manager. It hosts the active left page's
 * view in a vertical grid group inside the window's left-panel area, swaps pages and animates the
 * panel in and out. DoSetMenuPanel is the central path, and both CreateAndSetPanel and the hide
 * animation's completion end there. It tears down the outgoing page and recreates the caption
 * model for the main and second windows. It then builds the new page's view through
 * CreateAndSetMenuPanelView, destroys the old page last and sets the left panel's visibility.
 * Saved instance state is consumed by the next view creation and then cleared.
 */
using Xamarin.Forms;
using PriroRel.UIElements;
using UIC.AppWindows;
using UIC.Managers;
using NoPCL;
using UIC.UIElementModels;
using static CPC.PlatformDepended;
using UIC.LeftMenuPages;
using PriroRel.Code;
using PriroRel.FtvAppWindows;
using PriroRel.MyViews;
using System;
using UIC;

using ViewContainer=PriroRel.XUI.ViewContainer;

namespace PriroRel.MainForm.LeftMenu
{
    class LeftMenuPanelManagerForms:LeftMenuPanelManager
    {
        private AppWindowForms _FtvAppWindow;
        protected Grid _CustomElementsPlaceStackLayout;
        protected MyGridGroupVert _LeftPanelMenuPlace;
        Xamarin.Forms.View _MenuPanelView;

        public double Width { 
            get { return _CustomElementsPlaceStackLayout.Width; } 
        }
        
        public LeftMenuPanelManagerForms(AppWindowForms a)
            :base(a)
        {
            this._FtvAppWindow = a;
            this._CustomElementsPlaceStackLayout = a.FtvPanelsLayout._LeftPanelMenuPlace;
            this._LeftPanelMenuPlace = new MyGridGroupVert(this._CustomElementsPlaceStackLayout);            
            // Writes into a static model table, so each construction replaces the same
            // ChannelListMode factory entry.
            LeftMenuPageModelContext.g_Models[ELeftPanelMode.ChannelListMode] = p => new ChannelListPageModel(p);
            
        }

        public override void OnDestroy()
        {
            // The caption model is destroyed and detached from the window before the base teardown
            // runs.
            RaiseDestroyForLeftTopAndSearch();
            base.OnDestroy();
        }

        public bool FindFocus()
        {
            if (this._MenuPanel == null) return false;
            if (((LeftPageForms)_MenuPanel).FindFocus())
            {
                return true;
            }
            return false;
        }

        
        /// <summary>
        /// The page view is the group's first child; null means nothing is placed yet, which makes
        /// UpdateMenuPanelView a no-op.
        /// </summary>
        Xamarin.Forms.View GetMenuPanel()
        {
            if (_LeftPanelMenuPlace.GetChildCount() > 0)
            {
                return _LeftPanelMenuPlace.IGroup_GetChild(0) as Xamarin.Forms.View;
            }
            return null;
        }

        /// <summary>
        /// Rebuilds the current page's view in place. The page object is kept: OnBeforeDestroy and
        /// OnDestroy run on it, and then a fresh view is created from that same object and the
        /// caption state is refreshed.
        /// </summary>
        public override void UpdateMenuPanelView()
        {
            if (this._MenuPanel == null) return;
            if (GetMenuPanel() == null) return;

            if (this._MenuPanel != null)
            {
                this._MenuPanel.OnBeforeDestroy();
                this._MenuPanel.OnDestroy();
            }

            CreateAndSetMenuPanelView();
            
            if (OwnerAppWindow.LeftMenuPanelCaptionModel != null)
            {
                OwnerAppWindow.LeftMenuPanelCaptionModel.UpdateState2(this._LeftPanelMode, this.OwnerAppWindow.IUIMainApi_VideoPanel_GetMode());
            }
        }

        private void CreateAndSetMenuPanelView()
        {
            // Pages that are not LeftPageForms get no view. Because this return comes before the
            // reset below, _InstanceState is kept for a later call.
            var leftPageForms = this._MenuPanel as LeftPageForms;
            if (leftPageForms == null)
            {
                return;
            }

            // For channel lists, the group is cleared before CreateView and is passed to it. This
            // branch neither adds the returned view itself nor calls AfterAddView, and all of it
            // runs with layout calculation suspended.
            if (leftPageForms.IsChannelList())
            {
                OwnerAppWindow.PanelsLayout.StopLayoutCalculation();
                this._LeftPanelMenuPlace.ClearChilds();
                this._MenuPanelView = leftPageForms.CreateView(_InstanceState, _LeftPanelMenuPlace);
                this._MenuPanelView.VerticalOptions = LayoutOptions.FillAndExpand;
                this._MenuPanelView.HorizontalOptions = LayoutOptions.FillAndExpand;
                OwnerAppWindow.PanelsLayout.ResumeLayoutCalculation();

            }
            else
            {
                // For other pages, the new view is built while the old one is still shown. The old
                // children are cleared only if creation returned a view, so a null result leaves
                // the previous content in place. The view is added as a star child after layout
                // resumes, then AfterAddView is called.
                this._MenuPanelView = leftPageForms.CreateView(_InstanceState, _LeftPanelMenuPlace);
                if (this._MenuPanelView!=null)
                {
                    OwnerAppWindow.PanelsLayout.StopLayoutCalculation();
                
                    this._MenuPanelView.VerticalOptions = LayoutOptions.FillAndExpand;
                    this._MenuPanelView.HorizontalOptions = LayoutOptions.FillAndExpand;
                    this._LeftPanelMenuPlace.ClearChilds();
                    OwnerAppWindow.PanelsLayout.ResumeLayoutCalculation();
                    this._LeftPanelMenuPlace.AddStarChild(_MenuPanelView, false);
                    this._MenuPanel.AfterAddView();
                }
            }
            // Instance state is applied to one view creation only.
            _InstanceState = null;
            SetMenuCaption(_MenuPanel.GetCaption());
        }

        protected override void DoSetMenuPanel(UicBaseLeftPage panel)
        {
            lock (this)
            {
                // True only when switching between no page and some page, for example null to page
                // or page to null. Page to page gives false, so the OSD hears only about
                // visibility changes.
                bool bViewChanged = (this._MenuPanel != null) != (panel != null);
                Xamarin.Forms.View oldMenuPanelView = GetMenuPanel();
                UicBaseLeftPage oldPanel = this._MenuPanel;

                // Teardown order: focus is dropped from the left area, then the container is
                // destroyed, then OnBeforeDestroy runs. The old page's OnDestroy is deferred until
                // the new page is in place.
                if (oldMenuPanelView != null && this._MenuPanel != null)
                {
                    (OwnerAppWindow as AppWindowForms).FocusManager.OnRemovedFocusedView(_CustomElementsPlaceStackLayout);
                    _MenuPanel.ContainerOnDestroy();
                    this._MenuPanel.OnBeforeDestroy();
                }

                if (bViewChanged && OwnerAppWindow.OSD != null)
                {
                    OwnerAppWindow.OSD.OnLeftMenuVisibleChanged(panel != null);
                }

                // The caption model is destroyed whenever a page was showing. It is recreated
                // below only for the main and second windows, so other windows are left without
                // one.
                if (this._MenuPanel != null)
                {
                    RaiseDestroyForLeftTopAndSearch();
                }

                this._MenuPanel = panel;
                if (panel != null)
                {
                    if (OwnerAppWindow.ID == UIC.AppWindows.MultiAppWindow.EID.ID_MAIN ||
                        OwnerAppWindow.ID == UIC.AppWindows.MultiAppWindow.EID.Second_AppWindow)
                    {
                        PanelsLayoutManagerForms pm = (PanelsLayoutManagerForms)OwnerAppWindow.PanelsLayout;
                        // The global flag selects the empty caption variant; both variants get
                        // identical constructor arguments and are resumed right after.
                        if (CPC.Customization.GlobalUI.bNoProgTVUI)
                        {
                            OwnerAppWindow.LeftMenuPanelCaptionModel = new EmptyLeftPanelMenuCaptionForms(
                                                                    OwnerAppWindow,
                                                                    false,
                                                                    null,
                                                                    pm.LeftTopCaptionLayout,
                                                                    OwnerAppWindow);
                        }
                        else
                        {
                            OwnerAppWindow.LeftMenuPanelCaptionModel = new LeftPanelMenuCaptionForms(
                                                                OwnerAppWindow,
                                                                false,
                                                                null,
                                                                pm.LeftTopCaptionLayout,
                                                                OwnerAppWindow);
                        }
                        OwnerAppWindow.LeftMenuPanelCaptionModel.OnResume();

                    }

                    CreateAndSetMenuPanelView();
                }
                else
                {
                    this._MenuPanelView = null;
                        
                        // Only this clear, for the no-page case, goes through
                        // Sync.UIRunSyncAndWait; the create path above changes the group directly.
                        Sync.UIRunSyncAndWait(() =>
                        { this._LeftPanelMenuPlace.ClearChilds(); }
                        );
                    
                }

                // The old page is destroyed last, after the new view has replaced its view.
                if (oldPanel != null)
                {
                    oldPanel.OnDestroy();
                }

                var LeftPanelStackLayout2 = ((PanelsLayoutManagerForms)OwnerAppWindow.PanelsLayout)._LeftPanel;
                if (LeftPanelStackLayout2 != null)
                {
                    // The whole left panel is hidden exactly when no page is set.
                    LeftPanelStackLayout2.IsVisible= panel != null;
                }

            }
        }

        private void RaiseDestroyForLeftTopAndSearch()
        {
            if (OwnerAppWindow.LeftMenuPanelCaptionModel != null)
            {
                OwnerAppWindow.LeftMenuPanelCaptionModel.OnDestroy();
                OwnerAppWindow.LeftMenuPanelCaptionModel = null;
            }
        }

        /// <summary>
        /// Plays the close animation on the left panel's root. When it completes, the page is
        /// cleared through DoSetMenuPanel(null) and the root is restored. Exceptions in that
        /// completion are swallowed, and null init params mean no effect.
        /// </summary>
        protected override void DoHideWithAnimation(MenuPanelInitParams imps)
        {

            var panel = ((PanelsLayoutManagerForms)OwnerAppWindow.PanelsLayout)._LeftPanel;
            ((LeftPageForms)this._MenuPanel).ViewContainer = new ViewContainer(panel.Root2);

            AnimationManagerForms._m.Do(((LeftPageForms)this._MenuPanel).ViewContainer, this.GetAnimationDirection(), AnimationManagerForms.EAction.close, imps!=null ? imps.AnimationEffect :  AnimationManagerForms.EEffect.none,
                   delegate(object sender, EventArgs args)
                   {
                       try
                       {
                           DoSetMenuPanel(null);
                           AnimationManagerForms.RestoreParentViewAfterHide2(panel.Root2);
                       }
                       catch
                       {
                           
                       }
                   }
            );
        }

        protected override void DoAnimationBeforeShow(bool fade)
        {
            var panel = ((PanelsLayoutManagerForms) this.OwnerAppWindow.PanelsLayout)._LeftPanel;
            Xamarin.Forms.View panelView = panel.Root2;
            AnimationManagerForms._m.HideBeforeDo(OwnerAppWindow, panelView, this.GetAnimationDirection(), fade ? AnimationManagerForms.EEffect.fade : AnimationManagerForms.EEffect.none);
        }

        /// <summary>
        /// The open animation targets the same root that DoAnimationBeforeShow hid.
        /// OnAfterShowAnimation runs only if a page is still set when the animation ends, because
        /// it may have been cleared meanwhile.
        /// </summary>
        protected override void DoAnimationAfterShow(bool fade)
        {
            var panel = ((PanelsLayoutManagerForms) this.OwnerAppWindow.PanelsLayout)._LeftPanel;
            
            ((LeftPageForms)this._MenuPanel).ViewContainer = new ViewContainer(panel.Root2);
  
            AnimationManagerForms._m.Do(((LeftPageForms)this._MenuPanel).ViewContainer, this.GetAnimationDirection(), AnimationManagerForms.EAction.open, fade ? AnimationManagerForms.EEffect.fade : AnimationManagerForms.EEffect.none,
                (s, ea) => 
                {
                    if(_MenuPanel != null)
                    {
                        this._MenuPanel.OnAfterShowAnimation();
                    } 
                }
            );
        }

        public override void AfterRefreshChannelList()
        {
            
        }

        /// <summary>
        /// Mode None clears the panel; every other mode creates a new LeftPageForms page.
        /// </summary>
        protected override void CreateAndSetPanel(ELeftPanelMode mode, MenuPanelInitParams imps)
        {
            this.DoSetMenuPanel((mode == ELeftPanelMode.None) ? null : new LeftPageForms(imps, mode, this.OwnerAppWindow));
        }
        
        public void ApplySafeArea()
        {
            
            EVideoPanelMode vpm = OwnerAppWindow.IUIMainApi_VideoPanel_GetMode();
            // Zero padding applies only with full-screen or preview video and no left page; for
            // example, full screen with a page open still gets the safe-area padding.
            if ((vpm == EVideoPanelMode.FULL_SCREEN || vpm == EVideoPanelMode.Preview) &&
                this.LeftPanelMode == ELeftPanelMode.None)
            {
                this._FtvAppWindow.FtvPanelsLayout._LeftPanel.Padding = new Thickness();
            }
            else
            {
                this._FtvAppWindow.FtvPanelsLayout._LeftPanel.Padding = FTVDisplayState.MenuSafeAreaPadding;
            }

        
        }
    }
}
