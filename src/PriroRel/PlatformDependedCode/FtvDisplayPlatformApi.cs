/*
 * Computes a base font size and a resolution mode for the current platform. It feeds them,
 * together with density, screen size and input type, into UIC.Dimentions.Init and then raises the
 * font-size update. It also reports OSD transparency from the background manager.
 */
using UIC;
using UIC.AppWindows;

using Xamarin.Forms;

namespace PriroRel.PlatformDependedCode
{
	internal abstract class FtvDisplayPlatformApi : UIC.PlatformDepended.IDisplayPlatformApi
	{
		public override void UpdateFontSize()
		{
			// Defaults are the Small named size and FullWithBorders; the switch overrides them per
			// platform.
			UIC.Dimentions.EHighResMode res = UIC.Dimentions.EHighResMode.FullWithBorders;
			double fs = Device.GetNamedSize( NamedSize.Small, typeof(Label));
			double density = UIC.DisplayState.DipToPixels(1);
            // Without a main window the screen size is passed as 0 by 0.
            DisplayState ds = AppWindowsManager.MainWindow != null ? AppWindowsManager.MainWindow.DisplayState : null;
			switch (CPC.Customization.GlobalCPC.CpcPlatform)	
			{
				case CPC.Customization.ECpcPlatform.Atv90: fs = Device.GetNamedSize(NamedSize.Caption, typeof(Label)); res = UIC.Dimentions.EHighResMode.FullOS; break;
				case CPC.Customization.ECpcPlatform.Prinemex: fs = Device.GetNamedSize(NamedSize.Caption, typeof(Label)); res = UIC.Dimentions.EHighResMode.FullOS; break;
				case CPC.Customization.ECpcPlatform.Garrivan: fs = Device.GetNamedSize(NamedSize.Caption, typeof(Label)); res = UIC.Dimentions.EHighResMode.FullOS; break;
				case CPC.Customization.ECpcPlatform.ZTE_Open:
					// ZTE_Open uses Caption on TV and Header elsewhere, and keeps FullWithBorders.
					if (UIC.DisplayState.DisplayFormat2 == EDisplayFormat.TV) fs = Device.GetNamedSize(NamedSize.Caption, typeof(Label));
					else fs = Device.GetNamedSize(NamedSize.Header, typeof(Label)); 
					break;
				// Era switches to FullOS; both branches pick Default, so the display format does
				// not change its font size.
				case CPC.Customization.ECpcPlatform.Era: res = UIC.Dimentions.EHighResMode.FullOS;
					if (UIC.DisplayState.DisplayFormat2 == EDisplayFormat.Phone) fs = Device.GetNamedSize(NamedSize.Default, typeof(Label));
					else fs = Device.GetNamedSize(NamedSize.Default, typeof(Label));
					break;
				case CPC.Customization.ECpcPlatform.Xiaomi_Mi_Box: fs = Device.GetNamedSize(NamedSize.Caption, typeof(Label)); res = UIC.Dimentions.EHighResMode.FullOS; break;
				// WEB keeps the Small size and only changes the resolution mode.
				case CPC.Customization.ECpcPlatform.WEB: res = UIC.Dimentions.EHighResMode.FullOS; break;
				default:  break;
			}
			if (CPC.UILog.IsLogEnabled) CPC.UILog.Log(string.Format("Display font base {0} small {1} def {2} med {3}", fs, Device.GetNamedSize( NamedSize.Default, typeof(Label)), Device.GetNamedSize( NamedSize.Small, typeof(Label)), Device.GetNamedSize( NamedSize.Medium, typeof(Label))));
            // Options.FontSize is treated as a percentage, for example 120 becomes 1.2; the
            // boolean argument is true for the TV and Desktop formats.
            UIC.Dimentions.Init(UIC.Options.FontSize / 100.0, density, UIC.DisplayState.OrigenalScaledDensity,  UIC.DisplayState.DisplayFormat2 == EDisplayFormat.TV || UIC.DisplayState.DisplayFormat2 == EDisplayFormat.Desktop, fs, ds != null ? (int)ds.ScreenWidthPixels : 0, ds != null ? (int)ds.ScreenHeightPixels: 0, res, UIC.Managers.InputTypeManager.bTouchPressent);
			// Raised only after Init, so listeners read the new dimensions.
			UIC.Dimentions.RaiseUpdateFontSize();
		}


		public override int GetCurrentOsdTransparency()
		{
			{					
				return JalneRia.WFBackgroudManager.GetOsdTransparency();
			}
		}
	}
}
