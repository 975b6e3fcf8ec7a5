/*
 * Builds the radio playback screen as a three-row grid: the top OSD bar, a middle row holding the
 * equalizer view, and the bottom OSD bar. Row sizes, margins and the equalizer layout mode depend
 * on whether the window is portrait or landscape when CreateView runs. In portrait, size changes
 * of the three parts feed a combined minimum height to the panels layout manager. Up and down keys
 * run the RadioUp and RadioDown actions, and simple commands drive the equalizer, spectrum and
 * timeshift display. Both OSD bars get fixed radio colors whatever transparency is requested.
 */
using System;
using PriroRel.MainForm;
using PriroRel.MyViews;
using PriroRel.PopupDialogs;
using PriroRel.VideoPanels.Equalizer;
using CPC.Customization;
using CPC.Engines;
using CPC.Engines.Settings;
using JalneRia;
using UIC;
using UIC.Actions;
using UIC.AppWindows;
using UIC.MenuModels;
using UIC.PlatformDepended;
using static UIC.PlatformDepended.API;
using UIC.UIElementModels;
using Xamarin.Forms;

namespace PriroRel.VideoPanels
{
	#region [Load, Save, Create Menu]
	/// <summary>
	/// contains Radio viewing panel (panels) normally TVIcon & info buttons,+ toggle Equlizer/OSD button
	/// </summary>
	class RadioContentPanel:TvOrRadioBaseContentPanelWithOSDManager
	{
		/// <summary>
		/// The view built by the equalizer panel; in portrait its height is part of the
		/// minimum-height sum.
		/// </summary>
		Xamarin.Forms.View _EqualizerPanelView;
		public RadioContentPanel(AppWindow wnd)
			: base(wnd)
		{
			KeyPress += RadioPanel_KeyPress;
        }
        public override View CreateView(MyBundle state)
		{
			bool isPortrait = OwnerAppWindow.DisplayState.IsPortrait;
			// Row 0 holds the top OSD bar: a fixed height of border plus toolbar button on Win32,
			// otherwise sized to its content.
			if (GlobalCPC.CpcPlatform == Platforms.Win32)
			{
				// on Win32, there is no static row at top
				_RootLayout.RowDefinitions.Add(new RowDefinition() { Height = Dimentions.LeftRightBorder + Dimentions.ToolBarButtonSize });
			}
			else
			{
				// on other platforms, there is static row at top (+ optionaly row with forecast)
				_RootLayout.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
			}



			// layout => Grid defined ( row={static|static|all free space}
			// rows {static|static|star}
			_RootLayout.RowDefinitions.Add(new RowDefinition()
			{
				Height = (isPortrait) /*Portrait*/? GridLength.Auto /*row prepared for Equalizer layout*/: /*Landscape*/ GridLength.Star /*row prepared for Equalizer layout*/
			});
			// Row 2 holds the bottom OSD bar. The middle row above takes the remaining space only
			// in landscape; in portrait it is sized by the equalizer content.
			_RootLayout.RowDefinitions.Add(new RowDefinition() {Height = GridLength.Auto });

			_TopOsdPanel.HorizontalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand;
			_TopOsdPanel.VerticalOptions = LayoutOptions.Fill;
            FrameworkConverter.GridAdd(_RootLayout, _TopOsdPanel.Root2, 0, 0);

			_BottomOsdPanel.VerticalOptions = LayoutOptions.Fill;
			// Placed in the last row; with the three rows added above on an empty grid, this is
			// row 2.
			FrameworkConverter.GridAdd(_RootLayout, _BottomOsdPanel.Root2, 0, _RootLayout.RowDefinitions.Count - 1);
			if (!isPortrait)
			{
				_RootLayout.Margin = new Thickness(Dimentions.ButtonsDiv, 0 /*No Forecast panel*/,0,0);
				_TopOsdPanel.Padding = new Thickness(Dimentions.LeftRightBorder,0,Dimentions.LeftRightBorder,0);
			}
			// 0.6 is the square ratio passed to the equalizer in landscape; portrait replaces it
			// with -1.
			double defaultSquareRatio = 0.6f;
			if (isPortrait)
			{
				_EqualizerPanel = new EqualizerPanel(OwnerAppWindow, EqualizerPanel.EEqLayoutMode.PortretRadio);
				// In portrait, the top bar, the bottom bar and later the equalizer view all report
				// to the same handler, so the combined height is recomputed whenever any of them
				// is laid out.
				_TopOsdPanel.Root2.SizeChanged += TopRadioMode_SizeChanged;
				_BottomOsdPanel.Root2.SizeChanged += this.TopRadioMode_SizeChanged;
				defaultSquareRatio = -1; // get screen size
			}
			else
			{
				_EqualizerPanel = new EqualizerPanel(OwnerAppWindow, EqualizerPanel.EEqLayoutMode.LandscapeRadio);
			}
			_EqualizerPanelView = _EqualizerPanel.CreateView4(defaultSquareRatio); // grPanelWithEqualizer

			if (isPortrait)
			{
				_EqualizerPanelView.VerticalOptions = LayoutOptions.Fill;
				_EqualizerPanelView.SizeChanged += TopRadioMode_SizeChanged;
				_RootLayout.VerticalOptions = Xamarin.Forms.LayoutOptions.Fill;
			}
			else
			{
				_EqualizerPanelView.VerticalOptions = LayoutOptions.FillAndExpand;
				_RootLayout.VerticalOptions = LayoutOptions.FillAndExpand;
			}
			// add panel make mouse events
			if (!isPortrait)
			{
				// Only in landscape does the mouse-event panel share row 1. It is added before the
				// equalizer view, so the equalizer comes after it in the grid's child order.
				FrameworkConverter.GridAdd(_RootLayout,_MiddlePanelFromMouseEvent, 0, 1);
			}
            // add Spectrum if needed
            FrameworkConverter.GridAdd(_RootLayout, _EqualizerPanelView, 0, 1);
            // Keeps the screen on only when the engine is stopped in background and background
            // playback is not possible.
            DisplayState.SetKeepScreenOn(this, CpcEnginesOptions.bStopEngineInBackground && !CpcEnginesOptions.IsPlaybackInBackGroundIsPossible);
			// The base sets horizontal fill, hands both OSD bars to the OSD manager and returns
			// _RootLayout.
			return base.CreateView(state);
		}
		#region [Key up/down with layout positions error]
		/// <summary>
		/// Reports the portrait minimum height as equalizer plus top plus bottom heights; for
		/// example 300 + 80 + 120 gives 500.
		/// </summary>
		private void TopRadioMode_SizeChanged(object sender, EventArgs e)
		{
			if (!OwnerAppWindow.DisplayState.IsPortrait) return;
			double topPanelHeight=_TopOsdPanel.Height;
			double bottomPanelHeight=_BottomOsdPanel.Height;
			// Negative heights mean a bar has not been laid out yet, so no sum is reported until
			// both bars have real sizes.
			if (topPanelHeight < 0|| bottomPanelHeight < 0)
				return;
			// The cast requires the window's layout manager to be the Forms implementation; any
			// other type throws InvalidCastException.
			var f =(PriroRel.MainForm.PanelsLayoutManagerForms)OwnerAppWindow.PanelsLayout;
			f.OnRadioOnTopMinHeightChange(_EqualizerPanelView.Height
				+bottomPanelHeight+topPanelHeight);
        }
		#endregion
        /// <summary>
        /// Returns true for handled keys on both press and release but acts only on the press, so
        /// each physical press runs its action once.
        /// </summary>
        private bool RadioPanel_KeyPress(object sender, UIC.Helpers.UICKeyEventArgs args)
		{
			switch (args.UpdatedKey)
			{
				case MyKeycode.DPAD_UP:
				{
					// new handle  on Upper layer
					if (args.bIsDown)
					{
						UiSounds.PlayUp();
						ActionsManager._m.Execute(EAction.RadioUp);
					}
					return true;
				}
				case MyKeycode.DPAD_DOWN:
				{ 
					if (args.bIsDown)
					{
						UiSounds.PlayDown();
						ActionsManager._m.Execute(EAction.RadioDown);
					}
					return true;
				}
				// Enter is consumed with only a click sound; no action is run here.
				case MyKeycode.ENTER:
				{
					if (args.bIsDown)
					{
						UiSounds.PlayClick();
					}
					return true;
				}
				default:
					// Other keys return false so they are left for other handlers.
					return false;
			}
		}
		#endregion [Load, Save, Create Menu]
		#region [Commands Dispatch]
		/// <summary>
		/// Equalizer commands report handled even when no equalizer panel exists, so they are not
		/// passed on; unlisted commands return false.
		/// </summary>
		public override bool SendSimpleCommand(EUICSimpleCommands cmd)
		{
			switch (cmd)
			{
				case EUICSimpleCommands.ShowEqualizer:
                {
                    if (_EqualizerPanel != null)
                        _EqualizerPanel.ShowEqualizer(true);
					return true;
				}
				case EUICSimpleCommands.ToggleSpectr:
                {
                    if (_EqualizerPanel != null)
                        _EqualizerPanel.ToggleSpectr();
					return true;
				}
				case EUICSimpleCommands.ShowHideTimeshift:
                {
					OSD.ChannelInfoTimeShiftModel.ToggleTimeshiftVisible();
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// From the channel context menu, radio opens the EPG or channel list, whereas the TV panel
		/// switches the left panel mode.
		/// </summary>
		protected override void DoMenuWhenChannelContextMenu()
		{
			MenuPanelFunctions.ShowEpgOrTvChannelList(OwnerAppWindow);
		}
		#endregion [Commands Dispatch]
		#region [IOSDManagerOwner]
        /// <summary>
        /// The tr flag is ignored: radio bars keep fixed colors instead of turning transparent.
        /// </summary>
        public override void OSDManagerOwner_SetTopTranserency(bool tr)
        {
			// radio mode Top Panel is Red =>Top is always gradient radio
			_TopOsdPanel.MySetBackgroundColor(MyColors.RadioTopPanel);
        }
        public override void OSDManagerOwner_SetBottomTranserency(bool tr)
        {
			// Radio
			_BottomOsdPanel.MySetBackgroundColor(MyColors.RadioButtonsPanel);
        }
		#endregion [IOSDManagerOwner]
	}
}
