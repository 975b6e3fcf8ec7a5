/*
 * Installs the Windows implementations behind the shared platform hooks when the application
 * starts. PreInit picks the default playback engines according to whether LibVLC is available. It
 * then assigns file-system, audio, scheduler, dialog, menu, clipboard, licensing and other
 * services to the static CPC and UIC registries. It also subscribes to playback changes to update
 * the window caption, and to window setup so that each app window gets WPF mouse and window APIs.
 */
using CommonAllPlayers.LibVlcPlayer;
using CPC.Engines;
using CPC.Engines.ProgEngine;
using ProgDVBPlatformDependedCode;
using System.Text;

namespace Win32PlatformDependedCode
{
    class Win32PlatformDependedCodeManager
    {
        public static void PreInit()
        {

            // With LibVLC, the second default engine is the LibVLC player; without it, the first
            // two fall back to the web player. The third is ProgPlayer in both cases.
            if (CPC.Customization.GlobalCPC.IsLibVlcPossible)
            {
                CPC.PlatformDepended.DefaultPlaybackSettings = new CPC.PlatformDepended.DefImplementation.DefaultPlaybackSettings(BaseTypes.EPlayerWay.ProgPlayer,
                    BaseTypes.EPlayerWay.LibVlcPlayer, BaseTypes.EPlayerWay.ProgPlayer, false);
            }
            else
            {
                CPC.PlatformDepended.DefaultPlaybackSettings = new CPC.PlatformDepended.DefImplementation.DefaultPlaybackSettings(BaseTypes.EPlayerWay.WebPlayer,
                    BaseTypes.EPlayerWay.WebPlayer, BaseTypes.EPlayerWay.ProgPlayer, false);
            }

            CPC.PlatformDepended.PlatformDeviceInfo = new Win32PlatformDeviceInfo();
            CPC.PlatformDepended.FileSystem = new Win32FileSystem();
            CPC.PlatformDepended.EnginesCreator = new Win32PlaybackEnginesCreator();
            CPC.PlatformDepended.SchedulerPlatformApi = new Win32SchedulerPlatformApi();
            CPC.PlatformDepended.AudioPlatformApi = new Win32AudioPlatformApi();
            CPC.PlatformDepended.Sync = new PriroRel.PlatformDependedCode.WpfSync();
            CPC.PlatformDepended.Application = new WpfApplicationFunctions();
            CPC.PlatformDepended.SystemFunctions = new WpfSystemFunctions();
            CPC.PlatformDepended.Dialogs = new PriroRel.PlatformDependedCode.FtvCPCDialogs();

            UIC.PlatformDepended.API.DisplayPlatformApi = new WpfDisplayPlatformApi();
            // Uses the app's own popup menu implementation instead of native WPF menus when this
            // flag is set.
            if (PriroRel.FtvPlatformDepended.IsNeedUseMyContextPopupMenus)
                UIC.PlatformDepended.API.Menus = new PriroRel.PlatformDependedCode.MyMenuPopupImplementation();
            else
                UIC.PlatformDepended.API.Menus = new WpfMenus();
            UIC.PlatformDepended.API.Clipboard = new WpfClipboard();
            UIC.PlatformDepended.API.AppResources = new Win32AppResources();
            UIC.PlatformDepended.API.FrameworkFunctions = new WpfFrameworkFunctions();

            PriroRel.FtvPlatformDepended.PlatformUI = new WpfPlatformUI();
            UIC.PlatformDepended.API.PlatformDialogs = new PriroRel.PlatformDependedCode.FtvEssentialsPlatformDialogs();


            CPC.Engines.Main.OnSetChannelOrFile += Main_OnPlayback;

            UIC.PlatformDepended.API.LibVlc = new LibVlcPlatformDepended();

            // Each window that AppWindowsManager initialises receives its platform APIs from
            // SetAppWindowApiBase.
            UIC.AppWindows.AppWindowsManager.InitWindowBase += SetAppWindowApiBase;


            UIC.PlatformDepended.API.ProgDVB = new Win32IProgDVB();
            CPC.PlatformDepended.AppBilling = new UIC.PD.WinLicense.WinLicenseAppBilling();
            UIC.PlatformDepended.API.UiSounds = new Win32UiSounds();
        }


        static void Main_OnPlayback(BaseTypes.Channel channel, string fname,
            BaseEngine.ESetChildChannelMode mode
           )
        {
            // The caption changes only for user-initiated channel or file changes and only when a
            // playback window exists; other modes leave it unchanged.
            if (UIC.AppWindows.AppWindowsManager.PlaybackWindow != null && mode == BaseEngine.ESetChildChannelMode.NormalUserInput)
            {
                UIC.AppWindows.AppWindowsManager.PlaybackWindow.PlatformDependedWindowApi.IAppMainWindow_SetAppCaption(channel, fname);
            }
        }

        private static void SetAppWindowApiBase(UIC.AppWindows.AppWindow wnd, object nativeParam)
        {
            // New instances are created for each window rather than shared between windows.
            wnd.PlatformDependedMouseApi = new WpfMouse();
            wnd.PlatformDependedWindowApi = new PriroRel.WPF.Code.PlatformDependedCode.WpfAppMainWindow();

        }
    }


    /// <summary>
    /// Reports fixed capabilities for Windows: AC3 and all codecs are always possible, the model ID
    /// is "win", and AddOSInfo adds nothing.
    /// </summary>
    class Win32PlatformDeviceInfo : CPC.PlatformDepended.IPlatformDeviceInfo
    {
        public override bool IsAc3PossibleForProgEngine()
        {
            return true;
        }

        public override ProgEngine.ECodecPossible GetCodecsPossible()
        {
            return ProgEngine.ECodecPossible.AllwaysPossible;
        }


        public override string GetDeviceModelID()
        {
            return "win";
        }

        public override void AddOSInfo(StringBuilder sb, bool verbose)
        {

        }
    }
}
