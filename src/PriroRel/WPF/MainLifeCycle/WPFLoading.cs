/*
 * Configures the Windows WPF build at startup on top of the shared forms loading sequence. The
 * constructor sets process-wide capability flags on GlobalCPC and GlobalUI: it enables the DVB
 * engine, libVLC, 3D and YouTube on-demand and turns off FFmpeg, OpenMAX and the media player. It
 * also fills StartUrls, installs the WPF lifecycle object and sets the image-cache reset hook. The
 * overrides place Win32 platform pre-initialization inside the base init steps. When the engine
 * API is initialized, they preload FFmpeg from the application folder and register the default
 * engine platform API.
 */
using System;
using CommonWin32;
using CPC.Customization;
using CPC.Engines;
using CPC.Engines.ProgEngine;
using NoPCL;
using ProgYoutube;
using Providers.YouTube;
using Tools;
using UIC;
using UIC.Helpers;
using UIC.LifeCycle;
using Win32PlatformDependedCode;
using PriroRel.WPF.Code;

namespace PriroRel.WPF.MainLifeCycle
{


    class WPFLoading : PriroRel.MainLifeCycle.FormsLoading
    {
        /// <summary>
        /// These are plain assignments to static globals, so anything that reads them must run
        /// after this constructor.
        /// </summary>
        public WPFLoading()
        {

            GlobalCPC.IsProgDVBEnginePossible = true;
            GlobalCPC.IsDVB = true;
            GlobalCPC.IsOpenMAXPossible = false;

            GlobalCPC.IsFFMpegPossible = false;
            GlobalCPC.IsWinCodecsMode = true;


            GlobalCPC.IsMPPlusHLSPossible = false;
            GlobalCPC.IsMediaPlayerPossible = false;
            GlobalCPC.Is3DPossible = true;
            GlobalCPC.IsLibVlcPossible = true;

            YoutubeManager.SetYoutubeWrapper(new YoutubeExplodeWrapper());
            GlobalCPC.bYoutubeVOD = true;
            GlobalCPC.bYoutubeMixedOnly = false;

            GlobalUI.IsEpgGridPossible = false;
            GlobalUI.bDisableInstallApk = true;
            GlobalUI.bPossibleLockOrientation = false;
            GlobalUI.bPossibleEditList = false;
            GlobalUI.bPossibleEqualizer = false;
            GlobalUI.IsGridChannelListPossible = false;
            GlobalUI.bPossibleContextMenu = true;
            GlobalUI.bPossibleAutoFitAppWindow = true;
            GlobalUI.bDisableInstallApk = true;
            GlobalUI.LastVersionOnSiteCfgPrefix = "progtv2";
            GlobalCPC.VersionHistoryFileName = "progtv2_history.txt";
            StartUrls.MeldaTra_Com_Update = "https://www.vendor.example/html/progtv2win_update.html";
            StartUrls.RemoveAdsPage = "https://www.vendor.example/order.html";
            StartUrls.EMail = "support@vendor.example";


            GlobalCPC.AppFolderName = "MeldaTra";


            GlobalUI.bIsBrightnessPossible = true;
            GlobalUI.bDefault_ForceExitDialog = false;

            GlobalUI.bNeedMinFullscreenAndCloseButtons = true;
            GlobalUI.bTransparentUiBackground = true;
            GlobalUI.bImpossibleChangeOrientation = true;


            GlobalCPC.bVODPossible = true;
            GlobalUI.bPossibleSleep = true;
            GlobalUI.bPossiblePowerOff = true;

            GlobalCPC.bSupportMultiChannel2 = true;

            GlobalCPC.bLogoPackSupport = true;
            GlobalCPC.ExtProvidersMode = GlobalCPC.EExtProvidersMode.OnlyHTTPIfPossible;
            // EngineModeMask is replaced, not combined, so only ReinitSettingsEveryInitGraph is
            // set after this line.
            CpcEnginesCustomManager.EngineModeMask = EEngineCustomMode.ReinitSettingsEveryInitGraph;



            // The WPF lifecycle is installed only when none is set yet, so an instance assigned
            // earlier is kept.
            if (UIC.LifeCycle.MainLifeCycle._m == null)
            {
                UIC.LifeCycle.MainLifeCycle._m = new MainLifeCycleWPF();
            }
            // The same guard applies to the image cache hook: an existing OnResetCache handler is
            // left in place.
            if (UIImages.OnResetCache == null)
                UIImages.OnResetCache = new Action(WpfChListImages.ResetCache);

        }

        public override void PrePrePreInit_InitFileSystem()
        {
            // Base file-system setup runs first, then the Win32 pre-initialization.
            base.PrePrePreInit_InitFileSystem();
            Win32PlatformDependedCodeManager.PreInit();
        }
        public override string GetProVersionUrl()
        {
            return StartUrls.MeldaTra_Com_Update;
        }

        protected override void OSDependedFirstPreinit()
        {
            // Here the order is reversed: Win32 pre-initialization runs before the base OS
            // preinit.
            Win32PlatformDependedCodeManager.PreInit();

            base.OSDependedFirstPreinit();
        }
        protected override void OSDependedInitEngineAPI()
        {
            // FFmpeg libraries are preloaded from the application folder before the engine API
            // object is built.
            WinApiWrapper.PreloadFFmpeg(MyFolders.GetApplicationPath().GetPath());
            // When no logs path is available, the engine gets an empty string as its log folder;
            // whether it logs follows CpcEnginesOptions.LogEnabled.
            EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi = new EnginePlatformApiCPCImp(
                new EngineWrapper.ProgEngine.DirectEngineAPI(new DirectEngineApiBackApiOwner(), MyFolders.GetLogsPath()?.GetPath() ?? "", CPC.Engines.Settings.CpcEnginesOptions.LogEnabled)
);

        }

    }


}
