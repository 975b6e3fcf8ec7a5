/*
 * Bottom OSD panel for volume: a fixed-width grid populated by VolumeControlHelper inside a
 * horizontal stack. While no left menu is open, the panel handles keys itself. Left and right run
 * the osd_down1 and osd_up1 actions, Back closes the OSD, and Enter toggles mute; each of these
 * keys is consumed on key-up as well. The helper is destroyed and cleared in OnDestroy.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using PriroRel.MyViews;
using UIC.AppWindows;
using PriroRel.OSD.ChannelInfo;
using UIC;
using PriroRel.Code;

namespace PriroRel.OSD
{
    class OSDVolume : BaseUIBottomPanel
    {
        StackLayout _MainLayout = new StackLayout();
        
        Grid _VolemeLayout = new DefaultFrameworkGrid(nameof(OSDVolume));
        VolumeControlHelper _VolumeHelper;

        public OSDVolume(AppWindow o)
            : base(o)
        {

            
        }

        public override View CreateView()
        {
            // The margin is at least the rounded-corner radius, so the control isn't clipped at
            // screen corners.
            _MainLayout.Margin = new Thickness(Math.Max(Dimentions.LeftRightBorder, FTVDisplayState.RoundConterRarius));
            _MainLayout.Orientation = StackOrientation.Horizontal;

            _VolemeLayout.WidthRequest = Dimentions.ToolBarVolumeMaxWidth;
            _VolemeLayout.VerticalOptions = LayoutOptions.Center;
            // The helper builds the volume control inside the fixed-width grid and is kept for
            // OnDestroy.
            _VolumeHelper = new VolumeControlHelper(OwnerAppWindow, _VolemeLayout);
            _MainLayout.Children.Add(_VolemeLayout);

            // чтобы громкость была правее
            if (CPC.Customization.Manager.Current.GetDefault_BoolValue(CPC.Customization.BaseCustom.EBool.always_stay_overscan_menu))
            {
                _VolemeLayout.HorizontalOptions = LayoutOptions.CenterAndExpand;
            }
            return _MainLayout;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            if (_VolumeHelper != null)
            {
                _VolumeHelper.OnDestroy();
                // Cleared so that a repeated OnDestroy doesn't destroy the helper again.
                _VolumeHelper = null;
            }
        }

        public override void UpdateInformation()
        {
        }

        public override bool OsdOnKeypress(UIC.Helpers.UICKeyEventArgs args, ref bool ProcessByGui)
        {
            // Returning false while a left menu is open leaves the key to other handlers.
            if (!LeftPanelMode.IsNone(OwnerAppWindow.IUIMainApi_GetMenuMode()))
            {
                return false;
            }

            switch (args.UpdatedKey)
            {
                case UIC.Actions.MyKeycode.KEYCODE_DPAD_LEFT:
                    if (args.bIsDown)
                    {
                        UIC.Actions.ActionsManager._m.Execute(UIC.Actions.EAction.osd_down1);
                    }
                    return true;
                case UIC.Actions.MyKeycode.KEYCODE_DPAD_RIGHT:
                    if (args.bIsDown)
                    {
                        UIC.Actions.ActionsManager._m.Execute(UIC.Actions.EAction.osd_up1);
                    }
                    return true;
                case UIC.Actions.MyKeycode.KEYCODE_BACK:
                    if (args.bIsDown)
                    {
                        OwnerAppWindow.OSD.IOSDPanelOwner_Close();
                    }
                    return true;

                case UIC.Actions.MyKeycode.KEYCODE_ENTER:
                    if (args.bIsDown)
                    {
                        UIC.Actions.ActionsManager._m.Execute(UIC.Actions.EAction.osd_toggle_mute);
                    }
                    return true;
            }
            return false;
        }




    }
}
