using System.IO;
using UIC.Actions;

namespace PriroRel.WPF.Code.PlatformDependedCode
{
	// The main window on Windows (App.g_UiWindow): topmost, its title after what plays, dragged by a press on
	// a free area.
	class WpfAppMainWindow : UIC.AppWindows.IAppMainWindow
	{
		public override void IAppMainWindow_SetTopmost(bool topmost)
		{
			if (App.g_UiWindow != null)
				App.g_UiWindow.Topmost = topmost;
		}

		public override void IAppMainWindow_Minimize()
		{
			if (App.g_UiWindow != null)
				App.g_UiWindow.WindowState = System.Windows.WindowState.Minimized;
		}

		public override void IAppMainWindow_DragMove_Action(EMyTouchAction act, object view)
		{
			if (App.g_UiWindow != null && act == EMyTouchAction.DOWN
				&& System.Windows.Input.Mouse.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
				App.g_UiWindow.DragMove();
		}

		// The players draw into their own Forms views in the UI window (no separate TV window): nothing to move.
		public override void IAppMainWindow_TvParentXamarinFormsView(Xamarin.Forms.View parent)
		{
		}

		public override void IAppMainWindow_SetAppCaption(BaseTypes.Channel channel, string fname)
		{
			if (App.g_UiWindow == null)
				return;
			string what = channel != null ? channel.m_Caption : (string.IsNullOrEmpty(fname) ? null : Path.GetFileName(fname));
			App.g_UiWindow.Title = string.IsNullOrEmpty(what) ? "ProgTV" : what + " - ProgTV";
		}
	}
}
