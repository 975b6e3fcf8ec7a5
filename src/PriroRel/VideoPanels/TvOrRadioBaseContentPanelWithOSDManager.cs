/*
 * Shared base for the TV and radio panels: it owns the root grid, the top and bottom OSD bars, the
 * mouse-event panel and an optional equalizer. Subclasses add rows and children in CreateView and
 * then call this CreateView, which registers the panel and both bars with the OSD manager and
 * returns the root grid. The class also handles the menu and back buttons, suspend and resume, and
 * teardown of the equalizer and OSD binding.
 */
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
using UIC.UIElementModels;
using Xamarin.Forms;

namespace PriroRel.VideoPanels
{
	/// <summary>
	/// contains Radio/TV  OSD depend on Graph
	/// </summary>
	abstract class TvOrRadioBaseContentPanelWithOSDManager:BaseVideoPanelForms,OSD.OSDManagerForms.IOSDManagerOwner
	{
        /// <summary>
        /// Created only by subclasses that need it; every use here checks for null.
        /// </summary>
        protected EqualizerPanel _EqualizerPanel;
		/// <summary>
		/// Created in the constructor, so it exists before any subclass CreateView places it.
		/// </summary>
		protected MiddlePanelTouchTransparencyView _MiddlePanelFromMouseEvent;
		protected abstract void DoMenuWhenChannelContextMenu();
        public abstract void OSDManagerOwner_SetTopTranserency(bool tr);
        public abstract void OSDManagerOwner_SetBottomTranserency(bool tr);
		/// <summary>
		/// Field initializers run before the constructor body, so the grid and both bars exist for
		/// subclass CreateView code.
		/// </summary>
		protected Xamarin.Forms.Grid _RootLayout = new DefaultFrameworkGrid("vOrRadioBase");
		protected PriroRel.MyViews.SimpleGradientSingleLayout _TopOsdPanel = new PriroRel.MyViews.SimpleGradientSingleLayout(gradientLikeFernandoTopBar:true,isTopBarWithEqNsButtons:false);
		protected PriroRel.MyViews.SimpleGradientSingleLayout  _BottomOsdPanel = new PriroRel.MyViews.SimpleGradientSingleLayout(gradientLikeFernandoTopBar: true, isTopBarWithEqNsButtons: false);
        bool _Suspended;

		public TvOrRadioBaseContentPanelWithOSDManager(AppWindow wnd)
			: base(wnd)
		{
			_MiddlePanelFromMouseEvent = new MiddlePanelTouchTransparencyView(OwnerAppWindow);
            _MiddlePanelFromMouseEvent.VerticalOptions = LayoutOptions.FillAndExpand;
            _MiddlePanelFromMouseEvent.HorizontalOptions = LayoutOptions.FillAndExpand;
        }
		public override Xamarin.Forms.View CreateView(MyBundle state)
		{
			_RootLayout.HorizontalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand;
			// The OSD manager is optional; when present it must be the Forms implementation, or
			// the cast throws.
			if (OwnerAppWindow.OSD!=null)
				((OSD.OSDManagerForms)OwnerAppWindow.OSD).OnInitParentPanel(this,_BottomOsdPanel,_TopOsdPanel);
            return _RootLayout;
		}
		public override void AfterCreatePanel()
		{
			if (_EqualizerPanel != null)
				_EqualizerPanel.AfterCreate();
			// Marks timeshift as visible each time a panel is created.
			OSD.ChannelInfoTimeShiftModel.DoChangeTimeShiftVisible(true);
		}
        public override bool IsNotTransparent()
        {
            return true;
		}
        /// <summary>
        /// Inside the channel menu the subclass decides the action. Otherwise, when IsHide reports
        /// false for the combined Network, Power, GuiSetup and Help flags, the button opens the
        /// main menu or the channel menu. The button is always reported as handled.
        /// </summary>
        public override bool OnMenuButton(bool fromBindedKey)
        {
			if (OwnerAppWindow.IUIMainApi_GetMenuSubMode() == EMenuMode.ChannelMenu)
            {
				DoMenuWhenChannelContextMenu();
            }
			else
			{
				// main menu is hidden ?
				if (!Manager.Current.IsHide(BaseCustom.EHideFlags.Network
						| BaseCustom.EHideFlags.Power
						| BaseCustom.EHideFlags.GuiSetup
						| BaseCustom.EHideFlags.Help))
				{
					// Only the exact MainMenu | ChannelListMode combination switches to the main
					// menu; any other mode opens the channel menu and passes fromBindedKey on.
					if (OwnerAppWindow.IUIMainApi_GetMenuMode() == (ELeftPanelMode.MainMenu | ELeftPanelMode.ChannelListMode))
						OwnerAppWindow.IUIMainApi_SwitchMode(ELeftPanelMode.Unknown, EVideoPanelMode.Unknown, new MenuPanelInitParams(EMenuMode.MainMenu));
					else
						OwnerAppWindow.IUIMainApi_SwitchMode(ELeftPanelMode.Unknown, EVideoPanelMode.Unknown, new MenuPanelInitParams(EMenuMode.ChannelMenu) { BoolParam = fromBindedKey });
				}
            }
			return true;
        }
        public override void OnSuspend()
        {
			_Suspended = true;
        }
        /// <summary>
        /// The OSD is reinitialized only on a resume that follows OnSuspend; a resume without a
        /// prior suspend does nothing.
        /// </summary>
        public override void OnResume()
        {
			if (_Suspended&& OwnerAppWindow.OSD!=null)
				OwnerAppWindow.OSD.OnInitParentPanel(initState: false);
			_Suspended = false;
		}
        /// <summary>
        /// Releases keep-screen-on, the equalizer and the OSD binding. Subclasses clean up their
        /// own parts and then call this.
        /// </summary>
        public override void OnBeforeDestroyView()
        {
			DisplayState.SetKeepScreenOn(this, false);
			if (_EqualizerPanel != null)
				_EqualizerPanel.OnDestroy();
            if (OwnerAppWindow.OSD != null)
                OwnerAppWindow.OSD.OnDoneParentPanel();

        }
        /// <summary>
        /// Back hard or soft
        /// Base handles Equalizer button band visible Or default channel
        /// back Dispatch origin.
        /// </summary>
        /// <param name="bt"></param>
        /// <returns>Event Handled (hardKeyConsumed)</returns>
        public override bool OnBackPressed(EBackType bt, bool isHardwareKey)
        {
			// For back types other than OSD, the equalizer may consume the key when
			// IEqualizerIternalApi_OnOkInBand returns true; OSD back is always passed on.
			if (bt!=EBackType.OSD)
            {
				if (_EqualizerPanel != null && _EqualizerPanel.IEqualizerIternalApi_OnOkInBand())
					return true; // Ok IN Band eat this key
			}
			return false; // not consumed
		}
	}
}
