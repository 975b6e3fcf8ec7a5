/*
 * Builds the TV playback screen by overlaying the mouse-event panel, the top OSD bar and the
 * bottom OSD bar in one full-size grid cell. A 500 ms timer polls the pointer and hides the mouse
 * after four seconds without movement inside the panel; any movement or open popup menu shows it
 * again. Simple commands show the equalizer and fade a remote-control number tooltip in and out. A
 * Chromecast caption appears when a Chromecast playback engine is created. OnBeforeDestroyView
 * undoes the timer, event subscriptions, context menu and any running tooltip animation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using PriroRel.MainForm;
using PriroRel.MyViews;
using PriroRel.PopupDialogs;
using CPC.Customization;
using CPC.Engines;
using CPC.Engines.Settings;
using static CPC.PlatformDepended;
using JalneRia;
using UIC;
using UIC.Actions;
using UIC.AppWindows;
using UIC.Managers;
using UIC.MenuModels;
using UIC.PlatformDepended;
using static UIC.PlatformDepended.API;
using UIC.UIElementModels;
using Xamarin.Forms;

namespace PriroRel.VideoPanels
{
    #region TvContentPanel
    /// <summary>
    /// contains TV viewing panel (panels) normally TVIcon & info buttons,EPG button, Middle panel detect mouse
    /// </summary>
    class TvContentPanel:TvOrRadioBaseContentPanelWithOSDManager
    {
        /// <summary>
        /// Time of the last detected activity. MinValue means none was seen yet, which keeps the
        /// mouse from being hidden.
        /// </summary>
        DateTime _LastTimeMouseChangePosition = DateTime.MinValue;
        /// <summary>
        /// Starts at (-1, -1), so the first poll at any other position counts as a move.
        /// </summary>
        Point _LastMousePoint = new Point(-1, -1);
        RcNumberToolTipPanel _RcNumberToolTipPanel;
		/// <summary>
		/// Set while the tooltip is shown, so a repeated show command does nothing until a hide
		/// clears it.
		/// </summary>
		bool _RcNumberToolTipPanelEnabled;
        /// <summary>
        /// Polls the mouse on a thread-pool thread; created in AfterCreatePanel and disposed in
        /// OnBeforeDestroyView.
        /// </summary>
        System.Threading.Timer _Timer;
        /// <summary>
        /// Caption shown over the video while a Chromecast engine is active; null otherwise.
        /// </summary>
        Label _ChromecastIDLabel;
		bool _bInited;

		public TvContentPanel(AppWindow wnd)
			: base(wnd)
		{
        }
        public override View CreateView(MyBundle state)
		{
			// One star row: every child below shares cell 0,0 and overlays the whole panel.
			_RootLayout.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Star });
            // position Panel from mouse at 1. column
            FrameworkConverter.GridAdd(_RootLayout, _MiddlePanelFromMouseEvent, 0, 0);
            // width and height is given by _Top

            FrameworkConverter.GridAdd(_RootLayout, _TopOsdPanel.Root2, 0, 0);
			// The top bar is pinned to the top and the bottom bar to the bottom of that same cell.
			_TopOsdPanel.Root2.VerticalOptions = LayoutOptions.Start;

			FrameworkConverter.GridAdd(_RootLayout, _BottomOsdPanel.Root2, 0, 0);
			_BottomOsdPanel.Root2.VerticalOptions = LayoutOptions.End;
	
			// Unlike radio, TV always keeps the screen on.
			DisplayState.SetKeepScreenOn(this, true);
			// This subscription and the playback-engine one below are removed in
			// OnBeforeDestroyView.
			VirtKeyboard.OnKeyboardVisible += VirtKeyboard_OnKeyboardVisible;
			_RootLayout.VerticalOptions = LayoutOptions.FillAndExpand;
			// For Rc Number
			_RootLayout.SizeChanged += _RootLayout_SizeChanged;
			Main.OnCreatePlaybackEngine += Main_OnCreatePlaybackEngine;
			return base.CreateView(state);
		}
        /// <summary>
        /// For either Chromecast engine type, any previous caption is removed first so at most one
        /// is shown. Any other engine type removes the caption.
        /// </summary>
        private void Main_OnCreatePlaybackEngine(bool ok, EPlaybackEngineType playbackEngineType)
        {
            if (playbackEngineType == EPlaybackEngineType.ChromecastProgTV||
				playbackEngineType == EPlaybackEngineType.ChromecastVVOne)
            {
                if (_ChromecastIDLabel != null)
                    _RootLayout.Children.Remove(_ChromecastIDLabel);
                _ChromecastIDLabel = new CaptionLabel() { Text= "Chromecast", VerticalOptions=LayoutOptions.CenterAndExpand,HorizontalOptions=LayoutOptions.CenterAndExpand };
                FrameworkConverter.GridAdd(_RootLayout, _ChromecastIDLabel, 0, 0);
            }
            else
            {
                if (_ChromecastIDLabel != null)
                {
                    _RootLayout.Children.Remove(_ChromecastIDLabel);
                    _ChromecastIDLabel = null;
                }
            }
        }
        /// <summary>
        /// While _bInited is false, each size change reapplies the video context menu to the mouse
        /// panel for the current graph.
        /// </summary>
        private void _RootLayout_SizeChanged(object sender, EventArgs e)
        {
            if (!_bInited)
            {
                PriroRel.Code.FtvPopupMenus.SetVideoContextMenu(_MiddlePanelFromMouseEvent, BaseEngine.GraphID.Current(), OwnerAppWindow);
            }
        }
        public override void AfterCreatePanel()
		{
			base.AfterCreatePanel();
			// The first tick fires immediately, then every 500 ms; the panel passes itself as the
			// timer state.
			_Timer = new System.Threading.Timer(OnTimer, this, 0, 500);
        }
        /// <summary>
        /// Disposing the timer stops further scheduled ticks. The tooltip container is destroyed
        /// under its own lock, the same lock the show and hide commands take.
        /// </summary>
        public override void OnBeforeDestroyView()
        {
            if (_Timer!=null)
				_Timer.Dispose();
            _Timer = null;
			Main.OnCreatePlaybackEngine -= Main_OnCreatePlaybackEngine;
			PriroRel.Code.FtvPopupMenus.ResetVideoContextMenu(_MiddlePanelFromMouseEvent);
			VirtKeyboard.OnKeyboardVisible -= VirtKeyboard_OnKeyboardVisible;
			// cleanup _RcNumberToolTipPanel
			if (_RcNumberToolTipPanel != null && _RcNumberToolTipPanel.Container != null)
				lock (_RcNumberToolTipPanel.Container)
				{
            		_RcNumberToolTipPanel.Container.OnDestroy();
				}
            base.OnBeforeDestroyView();
        }
		#region ChromeCastTimer
		private void VirtKeyboard_OnKeyboardVisible(Boolean visible)
		{
			// The hide runs later on the UI thread, so the null checks are repeated there.
			if (visible && _RcNumberToolTipPanel != null)
			{
				// close Rc Tooltip on show keyboard
                Sync.UIRunAsync(()=> 
					{
						if (_RcNumberToolTipPanel!= null && _RootLayout!=null)
							SendSimpleCommand(EUICSimpleCommands.HideRcNumberToolTip);
					}
				);
            }
		}

        #region [Mouse Move Timer]
		/// <summary>
		/// Runs on a thread-pool thread. A change of position, or any open popup menu, counts as
		/// activity: it stamps the time and shows the mouse. Otherwise the mouse is hidden once the
		/// pointer lies inside the panel and at least 4 s have passed; e.g. a move at 10.0 s
		/// followed by a still pointer hides it on the first tick at or after 14.0 s.
		/// </summary>
		void OnTimer(object state)
		{
			var pos=OwnerAppWindow.PlatformDependedMouseApi.GetMousePosition(_MiddlePanelFromMouseEvent);
			Point currentPointFromPanel = new Point(pos[0], pos[1]);
			// moved
			if (currentPointFromPanel != _LastMousePoint || PopupDialogsManager.IsAnyPopupMenu(null))
			{
				// show mouse
				_LastTimeMouseChangePosition = DateTime.UtcNow;
				_LastMousePoint = currentPointFromPanel;
				OwnerAppWindow.MouseManager.Show();
				return;
			}
			// Outside the panel, for instance at negative coordinates, the mouse stays visible
			// however long it is still.
			if (currentPointFromPanel.X>=0
				&& currentPointFromPanel.Y>=0
				&& currentPointFromPanel.X < _MiddlePanelFromMouseEvent.Width
				&& currentPointFromPanel.Y < _MiddlePanelFromMouseEvent.Height
				&& _LastTimeMouseChangePosition != DateTime.MinValue
				&& DateTime.UtcNow - _LastTimeMouseChangePosition >= TimeSpan.FromSeconds(4))
			{
				// hide mouse
				OwnerAppWindow.MouseManager.Hide();
			}
        }
        #endregion [Mouse Move Timer]
        protected override void DoMenuWhenChannelContextMenu()
        {
			// The channel context menu on TV switches the left panel to channel-list mode.
			OwnerAppWindow.IUIMainApi_SwitchMode(ELeftPanelMode.ChannelListMode, EVideoPanelMode.Unknown);
        }
		#endregion
		#region [Commands Dispath]
		/// <summary>
		/// ShowEqualizer goes through the window's OSD manager. The tooltip commands return true
		/// even when there is nothing to show or hide; other commands return false.
		/// </summary>
		public override bool SendSimpleCommand(EUICSimpleCommands cmd)
		{
			switch (cmd)
			{
				case EUICSimpleCommands.ShowEqualizer:
				{
                    if (OwnerAppWindow.OSD != null)
                        OwnerAppWindow.OSD.ShowEqualizarPanel();
					return true;
				}
                case EUICSimpleCommands.ShowRcNumberToolTip:
                {
                    // Only the first show after a hide builds a new tooltip. Any earlier panel's
                    // animation is stopped and its last view removed before it is replaced, so at
                    // most one tooltip view stays in the grid.
                    if (!_RcNumberToolTipPanelEnabled)
                    {
                        _RcNumberToolTipPanelEnabled = true;
                        if (_RcNumberToolTipPanel != null)
                        {
                            View lastView = _RcNumberToolTipPanel.PopLastView();
                            if (_RcNumberToolTipPanel.Container != null)
								lock (_RcNumberToolTipPanel.Container)
								{
									_RcNumberToolTipPanel.Container.OnDestroy();
							   }
                            if (lastView != null)
                                _RootLayout.Children.Remove(lastView);
                        }
                        _RcNumberToolTipPanel = new RcNumberToolTipPanel();
                        var viewToAnimate = _RcNumberToolTipPanel.Create();
                        // add this row 0  as all rows 0 are static size while this is the only star size =>it will fill all space
                        FrameworkConverter.GridAdd(_RootLayout, viewToAnimate, 0,0);
                        Grid.SetRowSpan(viewToAnimate, 3); // because Equalizer has also 3 rows defined
                        _RcNumberToolTipPanel.Container = new ViewContainer(viewToAnimate);
                        // Fades the new tooltip in with a cubic alpha animation.
                        AnimationManagerForms._m.Do(_RcNumberToolTipPanel.Container, AnimationManager.EDirection.Alpha,
                            AnimationManager.EAction.In, AnimationManager.EEffect.Cubic, null);
                    }
                    return true;
                }
                case EUICSimpleCommands.HideRcNumberToolTip:
                {
                    // Hide does nothing when no tooltip has been shown.
                    if (_RcNumberToolTipPanel != null)
                    {
                        _RcNumberToolTipPanelEnabled = false;
                        // invalidating the old finished animation
                        if (_RcNumberToolTipPanel.Container!= null)
							lock (_RcNumberToolTipPanel.Container)
							{
								_RcNumberToolTipPanel.Container.OnDestroy();
							}
                        // The view is removed from the grid only in the fade-out completion
                        // callback, so it stays visible while fading.
                        View oldView = _RcNumberToolTipPanel.PopLastView();
                        // animate the old one, then remove it
                        if (oldView != null)
                        {

                            // A new container wraps the popped view so the fade-out is kept apart
                            // from the destroyed fade-in.
                            _RcNumberToolTipPanel.Container = new ViewContainer(oldView);
                            AnimationManagerForms._m.Do(_RcNumberToolTipPanel.Container, AnimationManager.EDirection.Alpha, AnimationManager.EAction.Out, 
                            AnimationManager.EEffect.Cubic, delegate(Object sender, EventArgs ev)
                                {
                                    _RootLayout.Children.Remove(oldView);
                                });
                        }
                    }
                    return true;
                }
				default: return false;
			}
		}
		#endregion
		#region [IOSDManagerOwner]
        /// <summary>
        /// When tr is true the bar becomes transparent, otherwise it gets the gradient background;
        /// the change is posted to the UI thread.
        /// </summary>
        public override void OSDManagerOwner_SetTopTranserency(bool tr)
        {
			Sync.UIRunAsync(() => 
			_TopOsdPanel.SetBackgroundType(tr? NativeGradientBackground.EBackgroundType.transparent:
			NativeGradientBackground.EBackgroundType.gradientLikeFernandoTopBar
			)
			);
        }
        public override void OSDManagerOwner_SetBottomTranserency(bool tr)
        {
			Sync.UIRunAsync(() =>
			_BottomOsdPanel.SetBackgroundType(tr ? NativeGradientBackground.EBackgroundType.transparent : 
			NativeGradientBackground.EBackgroundType.gradientLikeFernandoTopBar
			)
			);
		}

		#endregion [IOSDManagerOwner]
    }
    #endregion TvOrRadioViewerPanel
}
