/*
 * Forms-side window manager that applies skin, colours, background and platform theme in that
 * order before the base class finishes the theme change. It creates no child windows and maps any
 * view to the current window.
 */
using PriroRel.Code;
using UIC.AppWindows;
using Xamarin.Forms;
using UIC.PlatformDepended;

namespace PriroRel.FtvAppWindows {
	class AppWindowsManagerForms : AppWindowsManager {
		public override AppWindow CreateChildAppWindow(MultiAppWindow.EID id) {
			return null;
		}
		public static AppWindowForms FindAppWindowForView(View w) {
			return CurrentWindow as AppWindowForms;
		}
		public override void ApplySkinAndTheme() {
			PriroRel.Code.SkinManagerForms._m.ApplySkin();
			// Dark and DarkGray both count as dark, and only Light sets the last flag.
			JalneRia.MyColors.OnColorScheme((UIC.Options.ColorScheme == UIC.Options.EColorScheme.Dark || UIC.Options.ColorScheme == UIC.Options.EColorScheme.DarkGray), UIC.Options.bHiContrastFocus, UIC.Options.ColorScheme == UIC.Options.EColorScheme.Light);
			PriroRel.Code.SkinManagerForms._m.UpdateAppBackgroudColor();
			FtvPlatformDepended.PlatformUI.OnApplyTheme();

			base.ApplySkinAndTheme();
		}
	}
}
