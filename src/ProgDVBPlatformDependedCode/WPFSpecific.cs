/*
 * Supplies the WPF and Windows implementations behind the platform interfaces that the shared UI
 * and engine code call. These cover text measurement and theme brushes, app shutdown and the main
 * window handle, power actions, bitmap conversion, localization file lookup and region detection,
 * OS task-scheduler jobs, resource file streams, error beeps, and switching executables or
 * querying codecs. Each class is a thin adapter over WPF, the .NET base library or the CommonWin32
 * helpers. The only state they touch is application-wide, such as Application.Current.Resources
 * and App.g_UiWindow. OnApplyTheme builds brushes from the palette colors as they are when it
 * runs, so it has to be called again after those colors change.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Documents;
using UIC;
using Xamarin.Forms;
using Xamarin.Forms.Platform.WPF;
namespace ProgDVBPlatformDependedCode
{
    /// <summary>
    /// Measures text with a throwaway WPF TextBlock that takes only the font size, so results
    /// reflect WPF's default font family and weight.
    /// </summary>
    class WpfPlatformUI : PriroRel.FtvPlatformDepended.IPlatformUI
    {
        /// <summary>
        /// Returns the height WPF lays out for a one-character line at this size, with no width
        /// limit. That is the full line height including spacing, which callers use as the font's
        /// vertical extent.
        /// </summary>
        public override float GetFontDescentMinusAscent(float fontSize)
        {
            var tb = new System.Windows.Controls.TextBlock();
            tb.FontSize = fontSize;

            tb.Text = "W";
            tb.Measure(new System.Windows.Size(double.PositiveInfinity, double.PositiveInfinity));

            return (float)tb.DesiredSize.Height;
        }

        /// <summary>
        /// Returns the width of the widest line and reports the tallest and summed line heights
        /// through the out parameters. For example, lines "ab" (12 wide, 16 high) and "abcdef" (36
        /// wide, 16 high) with no limit give 36, maxheight 16 and sumHeights 32. An empty list
        /// returns 0 with both heights 0, but emptyLineHeigth is still measured.
        /// </summary>
        public override double GetTextWidthForFont(Xamarin.Forms.Label label, List<string> lines,
            double maxWidthOrMinus, out double maxheight, out double sumHeights, out double emptyLineHeigth)
        {

            var tb = new System.Windows.Controls.TextBlock();
            // Only FontSize is copied from the label, so its family and attributes do not affect
            // the measurement.
            tb.FontSize = label.FontSize;

            maxheight = 0;
            sumHeights = 0;

            double res = 0;

            tb.Text = "";
            tb.Measure(new System.Windows.Size(double.PositiveInfinity, double.PositiveInfinity));
            // Measured before the loop so callers get a single-line height even when the list is
            // empty.
            emptyLineHeigth = (float)tb.DesiredSize.Height;

            foreach (var ln in lines)
            {
                tb.Text = ln;
                // A negative maxWidthOrMinus means no wrapping; a non-negative value makes long
                // lines wrap, which raises their height and caps their width at the limit.
                tb.Measure(new System.Windows.Size(maxWidthOrMinus < 0 ? double.PositiveInfinity : maxWidthOrMinus, double.PositiveInfinity));

                var hh = tb.DesiredSize.Height;
                var ww = tb.DesiredSize.Width;

                maxheight = Math.Max(maxheight, hh);
                sumHeights += hh;
                res = Math.Max(res, ww);
            }

            return res;
        }

        public override double ScrollBarWidth()
        {
            // Fixed width in device-independent units; it does not follow system scroll bar
            // settings.
            return 18;
        }

        public override void OnApplyTheme()
        {
            // Each assignment replaces an application-level resource under its key with a new
            // brush holding the current palette color. Elements that look these keys up
            // dynamically pick up the new brush.
            System.Windows.Application.Current.Resources["MyScrollBarForegroundBrush"] = new System.Windows.Media.SolidColorBrush(PriroRel.WPF.Code.WpfFunctions.FormsColor2WPF(JalneRia.MyColors.ThirdColor));
            System.Windows.Application.Current.Resources["MySelectedBrush"] = new System.Windows.Media.SolidColorBrush(PriroRel.WPF.Code.WpfFunctions.FormsColor2WPF(JalneRia.MyColors.FocusedColor));
            System.Windows.Application.Current.Resources["MyIsMouseOverBrush"] = new System.Windows.Media.SolidColorBrush(PriroRel.WPF.Code.WpfFunctions.FormsColor2WPF(JalneRia.MyColors.MouseOverColor));

            // Takes the element at index 1 of the generated gradient colors as the flat menu
            // background.
            var wfBgColor = JalneRia.WFBackgroudManager.CreateGradientBackgroundColor(255)[1];
            System.Windows.Application.Current.Resources["HighlightedBackgroundBrush"] = new System.Windows.Media.SolidColorBrush(PriroRel.WPF.Code.WpfFunctions.FormsColor2WPF(JalneRia.MyColors.MouseOverColor));
            System.Windows.Application.Current.Resources["MenuBackgroundBrush"] = new System.Windows.Media.SolidColorBrush(wfBgColor.ToMediaColor());
            System.Windows.Application.Current.Resources["NormalBorderBrush"] = new System.Windows.Media.SolidColorBrush(PriroRel.WPF.Code.WpfFunctions.FormsColor2WPF(JalneRia.MyColors.PopupBorderColor2));

            System.Windows.Application.Current.Resources["SolidMenuFontBrush"] = new System.Windows.Media.SolidColorBrush(PriroRel.WPF.Code.WpfFunctions.FormsColor2WPF(JalneRia.MyColors.MainColor));
            System.Windows.Application.Current.Resources["HighlightedText"] = new System.Windows.Media.SolidColorBrush(PriroRel.WPF.Code.WpfFunctions.FormsColor2WPF(JalneRia.MyColors.MainColor));
            System.Windows.Application.Current.Resources["SolidMenuDisabledFontBrush"] = new System.Windows.Media.SolidColorBrush(PriroRel.WPF.Code.WpfFunctions.FormsColor2WPF(JalneRia.MyColors.DisabledMainColor));
        }
    }


    /// <summary>
    /// Application lifetime hooks: shutdown, main window handle, close request and the
    /// folder-opening helper.
    /// </summary>
    class WpfApplicationFunctions : CPC.PlatformDepended.IApplicationFunctions
    {
        public void FinalTerminateApp()
        {
            System.Windows.Application.Current.Shutdown();
        }

        /// <summary>
        /// Returns IntPtr.Zero until the UI window has created its HwndSource, so callers that run
        /// earlier get no parent handle.
        /// </summary>
        public IntPtr GetMainWinHandleForEngineStart()
        {
            if (PriroRel.WPF.App.g_UiWindow._UiHwndSource == null)
                return IntPtr.Zero;
            return PriroRel.WPF.App.g_UiWindow._UiHwndSource.Handle;
        }

        public void RestartApp()
        {

        }

        public void RaiseClosingApp()
        {
            // A close request goes through the close-application dialog rather than shutting down
            // directly; FinalTerminateApp is the path that ends the WPF application.
            UIC.PopupDialogs.MessageBox.CloseApplicationDialog();
        }

        public void ClearConfigAndRestartProgDVB()
        {

        }

        public void ScreenShot(string fname = null)
        {

        }

        public void OpenMDFolder()
        {
            CommonWin32.CommonFunctions.OpenMDFolder(Tools.MyFolders.GetApplicationPath().GetPath());
        }
    }

    /// <summary>
    /// Power actions all go through SleepControl; Sleep and Hibernate differ only in the flag
    /// passed (false to sleep, true to hibernate).
    /// </summary>
    class WpfSystemFunctions : UIC.PlatformDepended.SystemFunctions
    {
        public override void Sleep()
        {
            CommonWin32.SleepControl.Sleep(false);
        }

        public override void PowerOff(bool IsNeedDialog)
        {
            CommonWin32.SleepControl.PowerOff(IsNeedDialog);
        }

        public override void Hibernate()
        {
            CommonWin32.SleepControl.Sleep(true);
        }

        public override void NativeOpenURL(string uri)
        {
            // new Uri throws on a string that is not an absolute URI, and nothing here catches it.
            Device.OpenUri(new Uri(uri));
        }
    }

    public class WpfFrameworkFunctions : UIC.PlatformDepended.IFrameworkFunctions
    {
        public override object ConvertNativeBitmapToPlatform(BaseEngine.BitmapSubtitlesParams p)
        {
            // Wraps the native HBITMAP in a WPF BitmapSource covering the whole bitmap
            // (Int32Rect.Empty, no palette), then converts that into a SkiaSharp bitmap for the
            // shared renderer.
            return SkiaSharp.Views.WPF.WPFExtensions.ToSKBitmap(System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(p.NativeBitmap, IntPtr.Zero,
    System.Windows.Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions()));
        }

    }

    /// <summary>
    /// Region lookup reuses the static helper on NetServiceLocalization so both localization
    /// services agree.
    /// </summary>
    class ProgDVBLocalization : UIC.UICLocalization
    {
        public override string GetLocalRegion()
        {
            return NetServiceLocalization.Win32GetLocalRegion();
        }
    }

    class NetServiceLocalization : CPC.PlatformDepended.ILocalization
    {
        /// <summary>
        /// Reads a localization text file from the Localization folder next to the application. For
        /// example, "ru" becomes "ru.txt"; the method returns null when the file does not exist.
        /// </summary>
        public string ReadLocalizationText(string name)
        {
            if (System.IO.Path.GetExtension(name) == "")
                name += ".txt";
            var fname = System.IO.Path.Combine(Tools.MyFolders.GetApplicationPath().GetPath(), "Localization", name);
            if (!System.IO.File.Exists(fname))
                return null;
            return System.IO.File.ReadAllText(fname);
        }

        /// <summary>
        /// Logs to the console and falls back to the default language ID.
        /// </summary>
        public virtual BaseTypes.LanguageID GetLocDefaultLanguageID()
        {
            System.Console.WriteLine("GetLocDefaultLanguageID not impl!");
            return BaseTypes.LanguageID.Default();
        }

        public virtual string Get2CharsIDOfLocalization()
        {
            return "en";
        }

        public string GetLocalRegion()
        {
            return Win32GetLocalRegion();
        }

        /// <summary>
        /// Returns the lowercase two-letter region code, starting from "us" if nothing else is set.
        /// </summary>
        public static string Win32GetLocalRegion()
        {
            bool regionMode = true;
            string RES = "us";
            try
            {
                if (regionMode)
                    RES = Tools.CfgString.ToLower(System.Globalization.RegionInfo.CurrentRegion.TwoLetterISORegionName);
                else
                {
                    string tmp = System.Threading.Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName;
                    if (String.IsNullOrEmpty(tmp))
                        tmp = RES;
                    RES = Tools.CfgString.ToLower(tmp);
                }

                // The switch runs once, so the mappings do not chain: "by" becomes "be", and only
                // a region that was already "be" becomes "de".
                switch (RES)
                {
                    case "by":
                        RES = "be";
                        break;
                    case "be":
                        RES = "de";
                        break;
                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                // On any exception the error is logged and RES keeps whatever value it held,
                // initially "us".
                Tools.StartupLog.stWriteLine("loc: GetRegion ex " + e.ToString());
            }

            return RES;

        }
    }

    class Win32AudioPlatformApi : CPC.PlatformDepended.IAudioPlatformApi
    {
        public override void OnStart(ref CPC.Engines.Audio.EControlType controlType)
        {
            // Tells the audio engine that this platform offers no audio control type.
            controlType = CPC.Engines.Audio.EControlType.NONE;
        }
    }

    class Win32SchedulerPlatformApi : CPC.PlatformDepended.ISchedulerPlatformApi
    {
        public override bool AddSchedulerJobInOs(CPC.Scheduler.SchedulerItem item)
        {
            // The OS job is set to launch this same executable.
            string launchString = CommonWin32.CommonFunctions.GetMyExeName();

            return CommonWin32.Win32TaskScheduler.AddSchedulerJobInOs(item, launchString, "", "",true);
        }

        public override bool DeleteSchedulerJobInOS(CPC.Scheduler.SchedulerItem item)
        {
            return CommonWin32.Win32TaskScheduler.DeleteSchedulerJobInOS(item);
        }
    }

    class Win32AppResources : UIC.PlatformDepended.IAppResources
    {
        public override System.IO.Stream CreateStreamFromTextResources(string name)
        {
            System.IO.Stream RES = null;
            try
            {
                // Resource names use '/' separators; they are converted to the platform separator
                // and resolved against the application folder. For example, "Skins/a.txt" becomes
                // "<app>\Skins\a.txt".
                name = name.Replace('/', System.IO.Path.DirectorySeparatorChar);
                var fname = System.IO.Path.Combine(Tools.MyFolders.GetApplicationPath().GetPath(), name);

                if (System.IO.File.Exists(fname))
                {
                    // Opened read-only; the caller owns the stream and must dispose it. Missing
                    // files and exceptions are logged and give null.
                    RES = new System.IO.FileStream(fname, System.IO.FileMode.Open, System.IO.FileAccess.Read);

                }
                else
                {
                    CPC.UILog.Log("CreateStreamFromTextResources Error no file" + fname);
                }

            }
            catch (Exception e)
            {
                CPC.UILog.Log("CreateStreamFromTextResources Error " + e.ToString());
            }
            return RES;
        }

        public override UIC.PlatformDepended.AppInfo GetAppInfo()
        {
            // Starts from the base app info and replaces PackageName with the custom ID from the
            // installation ini when that ID is non-empty. Any failure leaves the base values
            // unchanged.
            var r = base.GetAppInfo();
            try
            {
                var rp = CommonWin32.CommonFunctions.GetMyRootPath();
                String folder_id = CommonWin32.InstallationIni.ReadCustomID(rp);
                r.PackageName = String.IsNullOrEmpty(folder_id) ? r.PackageName : folder_id;
            }
            catch { }
            return r;
        }
    }

    class Win32UiSounds : UIC.PlatformDepended.IUiSounds
    {
        /// <summary>
        /// P/Invoke to the user32 MessageBeep function; with no argument it passes MB_OK.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32", SetLastError = true)]
        public static extern bool MessageBeep(
       uint uType = (uint)EMessageBeep.MB_OK);


        /// <summary>
        /// Sound types for MessageBeep; several names share the same value, as Win32 defines them.
        /// </summary>
        public enum EMessageBeep : uint

        {

            SimpleBeep = 0xffffffff,

            MB_ICONASTERISK = 0x00000040,

            MB_ICONEXCLAMATION = 0x00000030,

            MB_ICONERROR = 0x00000010,

            MB_ICONHAND = 0x00000010,

            MB_ICONINFORMATION = 0x00000040,

            MB_ICONQUESTION = 0x00000020,

            MB_ICONSTOP = 0x00000010,

            MB_ICONWARNING = 0x00000030,

            MB_OK = 0x00000000,

        }

        public override void PlayClick()
        {

        }

        public override void PlayError()
        {
            // Error feedback uses the SimpleBeep value; clicks play no sound.
            MessageBeep((uint)EMessageBeep.SimpleBeep);
        }
    }

    class Win32IProgDVB : UIC.PlatformDepended.IProgDVB
    {
        public override bool ProgDVB_IsPossibleSwitch()
        {
            // Switching is offered only when the target executable exists in the application
            // folder.
            return Tools.MyFolders.GetApplicationPath().FileExists(CommonWin32.SwitchApp.ProgDVBExe);
        }

        public override void ProgDVB_Switch()
        {
            // The Exit action runs only when the switch reports success, so a failed launch keeps
            // this app open.
            if (CommonWin32.SwitchApp.SwitchApplicationToProgDVB())
            {
                UIC.Actions.ActionsManager._m.ExecuteByAlias("Exit", "");
            }
        }

        public override void ProgDVB_UpdateControlsState()
        {
        }

        public override bool WinCodecs_ShowNativeCondecDialog(string caption, string id)
        {
            // Opens the native codec properties dialog, parented to the main window handle; that
            // handle is IntPtr.Zero if the UI window is not created yet.
            return CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper.EnAPI_ShowCodecProperties
                (CPC.PlatformDepended.Application.GetMainWinHandleForEngineStart(),
                true,caption,id);
        }

        public override System.Collections.Generic.Dictionary<string, string> WinCodecs_GetGraphCodecs()
        {
            Dictionary<string, string> res = new Dictionary<string, string>();
            // The engine fills the dictionary for the "grph" category; the result is empty if it
            // adds nothing.
            CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.EnAPI_EnumCodecs("grph",res);
            return res;
        }
    }
    #pragma warning restore
}
