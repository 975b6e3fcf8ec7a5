using System.Windows;
using System.Windows.Interop;
using PriroRel.FtvAppWindows;
using UIC.AppWindows;
using Xamarin.Forms.Platform.WPF;

namespace PriroRel.WPF
{
	// The Windows program: a WPF application whose window (g_UiWindow) shows the Forms UI. At start:
	// Forms, the platform's loading (globals, services, engine API), the windows' manager, then the window
	// with the Forms application whose page makes the main AppWindow before its first size. App.xaml holds its resources;
	// its build makes Main (new App, InitializeComponent, Run).
	partial class App : System.Windows.Application
	{
		public static UiWindow g_UiWindow;

		// A window of its own for the native video under the UI, when there is one (none: the UI window's).
		public static Window g_TvWindowOrNull;

		protected override void OnStartup(StartupEventArgs e)
		{
			base.OnStartup(e);
			Forms.Init();
			new MainLifeCycle.WPFLoading().Load();
			AppWindowsManager._m = new AppWindowsManagerForms();
			g_UiWindow = new UiWindow();
			g_UiWindow.Show();
			g_UiWindow.LoadApplication(new FormsApp());
		}
	}

	// The UI window: its handle (for the engine and the menus) once it exists, and the WPF top menu; its keys (bubbling:
	// the focused native controls get them first) go to the current window's dispatch.
	class UiWindow : FormsApplicationPage
	{
		public HwndSource _UiHwndSource;
		public System.Windows.Controls.Menu _TopMenu;

		public UiWindow()
		{
			Title = "ProgTV";
			SourceInitialized += (s, e) => _UiHwndSource = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
			KeyDown += (s, e) => e.Handled = AppWindowsManager.CurrentWindow != null && AppWindowsManager.CurrentWindow.DispatchKeyEvent(
				new UIC.Helpers.UICKeyEventArgs(Code.KeyConvertor.ToCPC(e), e.IsRepeat ? 1 : 0, true));
		}
	}

	// The Forms application: its page is the main window's, made before the page gets a size.
	class FormsApp : Xamarin.Forms.Application
	{
		public FormsApp()
		{
			var page = new AppMainWindowContentPage();
			page.FirstInit();
			MainPage = page;
		}
	}
}
