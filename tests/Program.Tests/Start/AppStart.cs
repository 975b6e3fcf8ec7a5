using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BaseTypes;
using CPC.Engines.ProgEngine;
using UIC.Actions;
using UIC.AppWindows;
using Xamarin.Forms;

namespace Program.Tests.Start
{
    // The program built as the WPF start builds it (src/PriroRel/WPF/App.cs OnStartup) without WPF: the platform's
    // loading (WPFLoading), the windows' manager, the Forms application whose page makes the main window (FirstInit)
    // before its first size. Where the start would reach WPF, recorders stand in: the platform's UI, application
    // functions, keep-screen-on, menus, the images' cache, and the window's and mouse APIs (set by an InitWindowBase handler after
    // the platform's own). The app header stays off. Reset stops the program's tick and puts back the statics the start set.
    static class AppStart
    {
        // What the recorders were asked, in order ("SetTopmost False", "OnMainFormInit", "OnApplyTheme", ...).
        public static readonly List<string> Calls = new List<string>();

        /// <summary>
        /// Null until Start sets it; Reset sets it back to null.
        /// </summary>
        public static global::PriroRel.FtvAppWindows.AppMainWindowContentPage Page { get; private set; }
        /// <summary>
        /// Follows Page, so it is null whenever Page is.
        /// </summary>
        public static global::PriroRel.FtvAppWindows.AppWindowForms Window { get { return Page?.MyAppWindow; } }
        public static Xamarin.Forms.Application FormsApp { get; private set; }

        // The statics the start sets, kept to be put back by Reset.
        static readonly Type[] _StaticsOwners =
        {
            typeof(CPC.Customization.GlobalCPC), typeof(CPC.Customization.GlobalUI), typeof(CPC.PlatformDepended), typeof(UIC.PlatformDepended.API),
            typeof(global::PriroRel.FtvPlatformDepended), typeof(AppWindowsManager), typeof(UIC.LifeCycle.MainLifeCycle), typeof(UIC.UIImages),
            typeof(IEnginePlatformApi), typeof(EnginePlatformApiCPCImp), typeof(CPC.Engines.Main), typeof(Xamarin.Forms.Application),
            typeof(CPC.Customization.StartUrls), typeof(CPC.Engines.CpcEnginesCustomManager), typeof(UIC.DisplayState), typeof(UIC.Options),
            typeof(global::JalneRia.MyColors), typeof(UIC.Dimentions), typeof(Providers.YouTube.YoutubeManager), typeof(UIC.LifeCycle.AppParamsProcessor),
            typeof(CPC.Customization.AppMainWindowManager), typeof(global::PriroRel.FtvAppWindows.AppWindowForms),
        };
        /// <summary>
        /// Null means nothing is kept. Reset then returns at once, so calling it before any Start,
        /// or twice, does nothing.
        /// </summary>
        static List<KeyValuePair<FieldInfo, object>> _Saved;

        // Starts the program and gives its page the first size (width x height); beforeWindow runs after the
        // platform's loading, before the window is made.
        public static global::PriroRel.FtvAppWindows.AppMainWindowContentPage Start(double width = 1280, double height = 720, Action beforeWindow = null)
        {
            // Save calls Reset first, so a start that an earlier test left running is undone
            // before the statics are kept.
            Save();
            Calls.Clear();
            // Set after Save, so Reset puts back the handler that was there before. Set before the
            // loading, so a cache reset during the loading is recorded too.
            UIC.UIImages.OnResetCache = () => Calls.Add("ResetCache");
            // The recorders below replace what the loading set, so they must come after it.
            new global::PriroRel.WPF.MainLifeCycle.WPFLoading().Load();
            global::PriroRel.FtvPlatformDepended.PlatformUI = new PlatformUIRecorder();
            CPC.PlatformDepended.Application = new ApplicationRecorder();
            UIC.PlatformDepended.API.Menus = new MenusRecorder();
            UIC.PlatformDepended.API.DisplayPlatformApi = new DisplayRecorder();
            AppWindowsManager.InitWindowBase += SetRecorders;
            // Runs after the recorders, so a test can replace any of them. Runs before the manager
            // and the Forms application read the statics.
            beforeWindow?.Invoke();
            // The manager must exist before the Forms application, because its page makes the main
            // window through it.
            AppWindowsManager._m = new global::PriroRel.FtvAppWindows.AppWindowsManagerForms();
            FormsApp = new global::PriroRel.WPF.FormsApp();
            // Throws InvalidCastException if the application's first page is not the main window's
            // page.
            Page = (global::PriroRel.FtvAppWindows.AppMainWindowContentPage)FormsApp.MainPage;
            // This first Layout gives the window its first size. A later Layout with the same size
            // does not resize it again.
            Page.Layout(new Rectangle(0, 0, width, height));
            return Page;
        }

        public static void Reset()
        {
            if (_Saved == null)
                return;
            // The tick stops before the engines and the statics, so no tick runs against statics
            // that are being put back.
            StopTick();
            // There is no default API when the loading never ran.
            var api = EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi?.OsWrapper;
            if (api != null)
            {
                api.EnAPI_Stop();
                api.EnAPI_UnregistrationBackApi();
            }
            // This stops the tick again. The timer is already disposed, so Dispose returns false
            // and nothing is waited for.
            StopEngines();
            global::PriroRel.PopupDialogs.PopupDialogsManager.CloseAll();
            var multi = UIC.MultiChannel.ProgTVMultiChannelManager._m;
            // Iterates over a copy, because RemovePanel changes Panels.
            foreach (var panel in multi.Panels.ToList())
                multi.RemovePanel(panel);
            // The statics are put back last, because the stops above still read the program's
            // current ones.
            foreach (var kv in _Saved)
                kv.Key.SetValue(null, kv.Value);
            _Saved = null;
            Page = null;
            FormsApp = null;
            Calls.Clear();
        }

        // The program's one-second tick stops; a tick under way ends first.
        static void StopTick()
        {
            // The cast gives null when the life cycle is of another type or unset; there is then
            // no tick to stop.
            var lifeCycle = UIC.LifeCycle.MainLifeCycle._m as TALSALIA.UIC.LifeCycle.TalsaliaMainLifeCycle;
            var tick = lifeCycle == null ? null : (System.Threading.Timer)typeof(TALSALIA.UIC.LifeCycle.TalsaliaMainLifeCycle)
                .GetField("_Tick", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(lifeCycle);
            // Dispose(WaitHandle) signals ended once a callback under way has returned. WaitOne
            // blocks until then, and the event is disposed only after that.
            using (var ended = new System.Threading.ManualResetEvent(false))
                if (tick != null && tick.Dispose(ended))
                    ended.WaitOne();
        }

        // The engines the tests made stop (the tick first: here it runs beside the test, not on a UI thread); the program
        // forgets them, the DVB engine's graphs and the video windows.
        public static void StopEngines()
        {
            StopTick();
            // first the status listeners go (a libvlc event that reaches a window's info while its player stops blocks the stop)
            typeof(BaseEngine.GraphStatus).GetField("OnPlaybackStatusChanged", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            foreach (var engine in CPC.Engines.Main.Engines.SystemEngines())
                engine.Engine_Stop();
            ((System.Collections.IDictionary)typeof(CPC.Engines.PlaybackEngines).GetField("_SystemEngines", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(CPC.Engines.Main.Engines)).Clear();
            ((System.Collections.IDictionary)typeof(CPC.Engines.Main).GetField("_VideoPanels", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
            CPC.Engines.Main.Engines.ProgEngine.Engine_Stop();
        }

        // A private field of the program's object (or of its bases).
        public static object Field(object o, string name)
        {
            // Walks up the bases, because GetField does not return private fields declared on a
            // base type.
            for (var t = o.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                if (f != null)
                    return f.GetValue(o);
            }
            // Null both when no type declares the field and when the field holds null.
            return null;
        }

        // Runs body with the UI log written to a file of its own (body is given its path), then puts the log back.
        public static void WithUiLog(Action<string> body)
        {
            // Each call gets its own folder, so logs from other runs never mix with this one.
            string logs = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "progtv-log-" + Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(logs);
            var logField = typeof(CPC.UILog).GetField("_Log", BindingFlags.Static | BindingFlags.NonPublic);
            // Kept so the finally block puts it back even when body throws.
            var oldLog = logField.GetValue(null);
            logField.SetValue(null, new Tools.Log(new NoPCL.PclFolder(logs), "ui.log", true));
            CPC.UILog.IsLogEnabled = true;
            try
            {
                // The same folder and file name that were given to Tools.Log above.
                body(System.IO.Path.Combine(logs, "ui.log"));
            }
            finally
            {
                // Logging is switched off before the log is swapped back and its folder deleted.
                CPC.UILog.IsLogEnabled = false;
                logField.SetValue(null, oldLog);
                System.IO.Directory.Delete(logs, true);
            }
        }

        static void Save()
        {
            Reset();
            // Singletons that listen to the statics kept here listen before they are kept.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(UIC.MultiChannel.ProgTVMultiChannelManager).TypeHandle);
            _Saved = new List<KeyValuePair<FieldInfo, object>>();
            foreach (var t in _StaticsOwners)
                foreach (var type in new[] { t }.Concat(t.GetNestedTypes(BindingFlags.Public | BindingFlags.NonPublic)))
                    foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                        if (!f.IsLiteral && !f.IsInitOnly)
                            _Saved.Add(new KeyValuePair<FieldInfo, object>(f, f.GetValue(null)));
        }

        static void SetRecorders(AppWindow wnd, object nativeParam)
        {
            // Runs for every window, after the platform's handler, so these replace the APIs it
            // set.
            wnd.PlatformDependedWindowApi = new WindowRecorder();
            wnd.PlatformDependedMouseApi = new MouseRecorder();
        }

        class PlatformUIRecorder : global::PriroRel.FtvPlatformDepended.IPlatformUI
        {
            public override float GetFontDescentMinusAscent(float fontSize) { return fontSize * 1.2f; }

            // Lines of the label's font size: half of it a character wide, 1.2 of it high.
            public override double GetTextWidthForFont(Label label, List<string> lines, double maxWidthOrMinus, out double maxheight, out double sumHeights, out double emptyLineHeigth)
            {
                // 14 is used when the label has no font size. Example: "Hello" at 20 is 5 * 20 / 2
                // = 50 wide and 24 high; three lines sum to 72.
                double size = label.FontSize > 0 ? label.FontSize : 14;
                double w = 0;
                foreach (var line in lines)
                    w = Math.Max(w, line.Length * size / 2);
                maxheight = emptyLineHeigth = size * 1.2;
                sumHeights = maxheight * lines.Count;
                // A negative limit means no limit. Otherwise the width is clipped to it, so 50
                // with a limit of 30 gives 30.
                return maxWidthOrMinus >= 0 ? Math.Min(w, maxWidthOrMinus) : w;
            }

            public override double ScrollBarWidth() { return 10; }

            public override void OnApplyTheme() { Calls.Add("OnApplyTheme"); }
        }

        class ApplicationRecorder : CPC.PlatformDepended.IApplicationFunctions
        {
            /// <summary>
            /// Zero: no native window.
            /// </summary>
            public IntPtr GetMainWinHandleForEngineStart() { return IntPtr.Zero; }
            public void FinalTerminateApp() { Calls.Add("FinalTerminateApp"); }
            public void ScreenShot(string fname = null) { Calls.Add("ScreenShot " + fname); }
        }

        class DisplayRecorder : global::PriroRel.PlatformDependedCode.FtvDisplayPlatformApi
        {
            public override void KeepScreenOn(bool on) { Calls.Add("KeepScreenOn " + on); }
        }

        class MenusRecorder : UIC.PlatformDepended.IMenus
        {
            public override void ShowContextMenu(UIC.MenuModels.UicMenuItemList uicMenuList, AppWindow wnd, BaseEngine.GraphID graphID, object view, double x, double y) { Calls.Add("ShowContextMenu"); }
            public override void InitContextMenu(object view, EventHandler onOpening) { }
            public override void ConvertAndSetContextMenu(UIC.MenuModels.UicMenuItemList list, object view, ChList.Node currentNode, BaseEngine.GraphID graphID) { }
            public override void OnMainFormInit() { Calls.Add("OnMainFormInit"); }
        }

        class WindowRecorder : IAppMainWindow
        {
            public override void IAppMainWindow_SetTopmost(bool topmost) { Calls.Add("SetTopmost " + topmost); }
            public override void IAppMainWindow_Minimize() { Calls.Add("Minimize"); }
            public override void IAppMainWindow_DragMove_Action(EMyTouchAction act, object view) { }
            public override void IAppMainWindow_TvParentXamarinFormsView(View parent) { }
            public override void IAppMainWindow_SetAppCaption(Channel channel, string fname) { Calls.Add("SetAppCaption " + channel?.m_Caption + " " + fname); }
        }

        class MouseRecorder : IAppMouseApi
        {
            /// <summary>
            /// -1, -1 for every view: no mouse position.
            /// </summary>
            public override double[] GetMousePosition(View view) { return new double[] { -1, -1 }; }
            public override void Show() { }
            public override void Hide() { }
            public override void SetResizeCursor(bool resize, bool portrait) { }
        }
    }
}
