/*
 * Wraps the native engine library behind the platform API interface: each override forwards its
 * arguments to a P/Invoke entry point, turning typed graph and device IDs, enums and DateTime
 * values into plain integers and file-time longs. Strings from the engine come back as raw
 * pointers; most callers copy them into managed strings and then hand the pointer to FreeString.
 * The constructor stores the callback owner in the static DirectEngineApiBackApi.Owner.
 * EnAPI_Preinit registers the delegate fields as native callbacks before the native preinit runs,
 * and EnAPI_Start later asks that owner for the main window handle. Many calls check
 * GlobalCPC.IsProgDVBEnginePossible or swallow exceptions, and then return null, false, zero or a
 * fallback enum value.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Collections.Generic;
using CPC.Engines.ProgEngine;
using BaseEngine;
using BaseTypes;
using CPC.Customization;
using CPC.Engines;

namespace EngineWrapper.ProgEngine
{
    /// <summary>
    /// Forwards the abstract engine API straight into the native library. The callback side is
    /// static in DirectEngineApiBackApi, so every instance shares the one Owner set by the most
    /// recent constructor call.
    /// </summary>
    public class DirectEngineAPI : CPC.Engines.ProgEngine.IEnginePlatformApi 
    {
		#region Variables
        /// <summary>
        /// The log path and mode are stored by the constructor and only used later by
        /// PreinitAndEnableLogsBeforeUseNotStartedEngine, which calls FirstEnableLogs with them and
        /// then the owner's PreinitIfNeed.
        /// </summary>
        private string _LogPath;
        private BaseEngine.ELogMode _LogMode;
        /// <summary>
        /// Becomes true on the first EnAPI_EnableLog call, even when the engine is not possible and
        /// no native call happens. After that, FirstEnableLogs never enables logging again for this
        /// instance.
        /// </summary>
        private bool _bLogInited;

        /// <summary>
        /// Each callback delegate is held in an instance field, so it stays reachable for the
        /// garbage collector while native code may still call the function pointer marshalled from
        /// it. A delegate created inline in the SetBackApi call could be collected once that call
        /// returned.
        /// </summary>
        private DirectEngineApiBackApi.OnAddEpgEventHandler _saveAddEpgEvent = new DirectEngineApiBackApi.OnAddEpgEventHandler(DirectEngineApiBackApi.OnAddEpgEvent);
        private DirectEngineApiBackApi.OnGraphEventHandler _saveGraphEvent = new DirectEngineApiBackApi.OnGraphEventHandler(DirectEngineApiBackApi.OnGraphEvent);
        private DirectEngineApiBackApi.OnAfterScanTransponderHandler _saveAfterScanTransponder = new DirectEngineApiBackApi.OnAfterScanTransponderHandler(DirectEngineApiBackApi.OnAfterScanTransponder);
        private DirectEngineApiBackApi.OnChangeTunerStateHandler _saveChangeTunerState = new DirectEngineApiBackApi.OnChangeTunerStateHandler(DirectEngineApiBackApi.OnChangeTunerState);
        private DirectEngineApiBackApi.OnMediaPropertiesHandler _saveMediaProperties = new DirectEngineApiBackApi.OnMediaPropertiesHandler(DirectEngineApiBackApi.OnMediaProperties);
        private DirectEngineApiBackApi.OnNotSupportedChannelHandler _saveNotSupportedChannel = new DirectEngineApiBackApi.OnNotSupportedChannelHandler(DirectEngineApiBackApi.OnNotSupportedChannel);
        private DirectEngineApiBackApi.OnTextSubtitlesHandler _saveTextSubtitles = new DirectEngineApiBackApi.OnTextSubtitlesHandler(DirectEngineApiBackApi.OnTextSubtitles);
        private DirectEngineApiBackApi.OnBitmapSubtitlesHandler _saveBitmapSubtitles = new DirectEngineApiBackApi.OnBitmapSubtitlesHandler(DirectEngineApiBackApi.OnBitmapSubtitles);
        private DirectEngineApiBackApi.OnUpdateDynamicUrlHandler _saveUpdateDynamicUrl = new DirectEngineApiBackApi.OnUpdateDynamicUrlHandler(DirectEngineApiBackApi.OnUpdateDynamicUrl);
        private DirectEngineApiBackApi.OnUpdateRecordStateHandler _saveUpdateRecordState = new DirectEngineApiBackApi.OnUpdateRecordStateHandler(DirectEngineApiBackApi.OnUpdateRecordState);
        private DirectEngineApiBackApi.OnVideoSizeHandler _saveVideoSize = new DirectEngineApiBackApi.OnVideoSizeHandler(DirectEngineApiBackApi.OnVideoSize);
        private DirectEngineApiBackApi.UiCallHandler _saveUiCall = new DirectEngineApiBackApi.UiCallHandler(DirectEngineApiBackApi.UiCall);
        private DirectEngineApiBackApi.OnMPOpenUrlHandler _saveMPOpenUrl = new DirectEngineApiBackApi.OnMPOpenUrlHandler(DirectEngineApiBackApi.OnMPOpenUrl);
        private DirectEngineApiBackApi.OnChangePlaybackModeHandler _saveChangePlaybackMode = new DirectEngineApiBackApi.OnChangePlaybackModeHandler(DirectEngineApiBackApi.OnChangePlaybackMode);
        private DirectEngineApiBackApi.OnChannelTextInfoHandler _saveChannelTextInfo = new DirectEngineApiBackApi.OnChannelTextInfoHandler(DirectEngineApiBackApi.OnChannelTextInfo);
        private DirectEngineApiBackApi.OnPlaybackFinishedHandler _savePlaybackFinished = new DirectEngineApiBackApi.OnPlaybackFinishedHandler(DirectEngineApiBackApi.OnPlaybackFinished);
        private DirectEngineApiBackApi.OnOnUiCommandHandler _saveOnUiCommand = new DirectEngineApiBackApi.OnOnUiCommandHandler(DirectEngineApiBackApi.OnOnUiCommand);
        private DirectEngineApiBackApi.OnRemoteControlKeyHandler _savOnRemoteControlKey = new DirectEngineApiBackApi.OnRemoteControlKeyHandler(DirectEngineApiBackApi.OnRemoteControlKey);
        private DirectEngineApiBackApi.OnMosaicImageHandler _savMosaicImage = new DirectEngineApiBackApi.OnMosaicImageHandler(DirectEngineApiBackApi.OnMosaicImage);
        private DirectEngineApiBackApi.OnRequestRecreateOfSurfaceHandler _savOnRequestRecreateOfSurface = new DirectEngineApiBackApi.OnRequestRecreateOfSurfaceHandler(DirectEngineApiBackApi.OnRequestRecreateOfSurface);

        /// <summary>
        /// These last three delegates fill the final three parameters of SetBackApi. The order of
        /// all the fields in that call must match the native parameter order, because the pointers
        /// are matched by position, not by name.
        /// </summary>
        private DirectEngineApiBackApi.OnOnChangeSpdifOverPcmModeHandler _savOnOnChangeSpdifOverPcmMode = new DirectEngineApiBackApi.OnOnChangeSpdifOverPcmModeHandler(DirectEngineApiBackApi.OnOnChangeSpdifOverPcmMode);
        private DirectEngineApiBackApi.OnUiRecordStartStopHandler _savOnUiRecordStartStop = new DirectEngineApiBackApi.OnUiRecordStartStopHandler(DirectEngineApiBackApi.OnUiRecordStartStop);
        private DirectEngineApiBackApi.OnUiRecordTrafficHandler _savOnUiRecordTraffic = new DirectEngineApiBackApi.OnUiRecordTrafficHandler(DirectEngineApiBackApi.OnUiRecordTraffic);

		#endregion
		#region Imported API calls
		// === import from C++ wrapper
		private const CallingConvention CALL_Convention = CallingConvention.Cdecl;

	    /// <summary>
	    /// Unicode here means string arguments are marshalled as UTF-16. The LPWStr attributes on
	    /// individual parameters state the same thing for each string explicitly.
	    /// </summary>
	    private const CharSet API_CharSet = CharSet.Unicode;

        /// <summary>
        /// The library is named without an extension, so the runtime loader adds the platform's
        /// file-name conventions when it resolves the library.
        /// </summary>
        private const string ENGINE_DLL = "ProgDvbEngine";


        /// <summary>
        /// Releases a string the engine allocated. The wrappers below call it after copying the
        /// text, so that the memory goes back through the engine's own allocator instead of the
        /// managed one.
        /// </summary>
        [DllImport(ENGINE_DLL, EntryPoint = "CPAPI_FreeString", CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		unsafe internal static extern void FreeString(IntPtr str);
        /// <summary>
        /// This is the bitmap counterpart of FreeString. It is internal, so other classes in the
        /// assembly can release bitmaps the engine handed out.
        /// </summary>
        [DllImport(ENGINE_DLL, EntryPoint = "CPAPI_FreeBitmap", CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		unsafe internal static extern void FreeBitmap(IntPtr bmp);




		/// <summary>
		/// Starts the engine's logging to the given path at the given level. Only EnAPI_EnableLog
		/// calls it, and that call is wrapped in a try block.
		/// </summary>
		[DllImport(ENGINE_DLL, EntryPoint = "CPAPI_EnableLog", CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		[return: MarshalAs(UnmanagedType.I1)] 
		[ResourceExposure(ResourceScope.None)]
		unsafe private static extern void EnableLog([MarshalAs(UnmanagedType.LPWStr) ]string logPath, int loglevel);


		/// <summary>
		/// This import has no EntryPoint, so the method name itself is the exported symbol. The I1
		/// attribute marshals the bool result as a single byte.
		/// </summary>
		[DllImport(ENGINE_DLL, CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		[return: MarshalAs(UnmanagedType.I1)] 
		[ResourceExposure(ResourceScope.None)]
		unsafe private static extern bool CPAPI_Preinit(bool bNoGraphMode, [MarshalAs(UnmanagedType.LPWStr)]string configPath, bool bRestartApplication, bool bEnableCrashReport, int customMode, [MarshalAs(UnmanagedType.LPWStr)]string customParams, int androidSdkAPI, bool asyncThreadMode);

        /// <summary>
        /// Hands the engine one function pointer per callback, 23 in all, matched purely by
        /// position. The delegates passed in must stay alive for as long as the engine can call
        /// them.
        /// </summary>
        [DllImport(ENGINE_DLL, EntryPoint = "CPAPI_SetBackApi", CallingConvention = CALL_Convention, CharSet = API_CharSet)]
        unsafe private static extern void SetBackApi(
			DirectEngineApiBackApi.OnAddEpgEventHandler addepg,
            DirectEngineApiBackApi.OnGraphEventHandler afterinit,
            DirectEngineApiBackApi.OnAfterScanTransponderHandler scantransponder,
            DirectEngineApiBackApi.OnChangeTunerStateHandler tunerstate,
            DirectEngineApiBackApi.OnMediaPropertiesHandler mediaprop,
            DirectEngineApiBackApi.OnNotSupportedChannelHandler notsupport,
            DirectEngineApiBackApi.OnTextSubtitlesHandler txtsubs,
            DirectEngineApiBackApi.OnBitmapSubtitlesHandler bmp,
            DirectEngineApiBackApi.OnUpdateDynamicUrlHandler dynurl,
            DirectEngineApiBackApi.OnUpdateRecordStateHandler recordstate,
            DirectEngineApiBackApi.OnVideoSizeHandler videosize,
            DirectEngineApiBackApi.UiCallHandler uicall,
            DirectEngineApiBackApi.OnMPOpenUrlHandler openUrl,
            DirectEngineApiBackApi.OnChangePlaybackModeHandler playmode,
            DirectEngineApiBackApi.OnChannelTextInfoHandler OnChannelTextInfo,
            DirectEngineApiBackApi.OnPlaybackFinishedHandler OnPlaybackFinished,
	        DirectEngineApiBackApi.OnOnUiCommandHandler uicommand,
            DirectEngineApiBackApi.OnRemoteControlKeyHandler uirckey,
            DirectEngineApiBackApi.OnMosaicImageHandler uiOnMosaicImage,
            DirectEngineApiBackApi.OnRequestRecreateOfSurfaceHandler uiRequestRecreateOfSurface,
            DirectEngineApiBackApi.OnOnChangeSpdifOverPcmModeHandler uiOnOnChangeSpdifOverPcmMode,
            DirectEngineApiBackApi.OnUiRecordStartStopHandler uiRecordStartStop,
            DirectEngineApiBackApi.OnUiRecordTrafficHandler uiRecordTraffic
            );

        /// <summary>
        /// Takes a native window handle, or IntPtr.Zero when there is none. EnAPI_Start supplies
        /// the handle it got from the callback owner.
        /// </summary>
        [DllImport(ENGINE_DLL, CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		[return: MarshalAs(UnmanagedType.I1)] 
		[ResourceExposure(ResourceScope.None)]
		unsafe private static extern bool CPAPI_Start(IntPtr win32WndOrNull, bool notBeforeSetChannel);
        /// <summary>
        /// Withdraws the callbacks registered by SetBackApi. EnAPI_UnregistrationBackApi reports an
        /// exception from this call as false.
        /// </summary>
        [DllImport(ENGINE_DLL, EntryPoint = "CPAPI_UnregistrationBackApi", CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		[return: MarshalAs(UnmanagedType.I1)] 
		[ResourceExposure(ResourceScope.None)]
        unsafe private static extern bool UnregistrationBackApi();
        /// <summary>
        /// The string and its length travel separately, so the native side is told exactly how many
        /// UTF-16 units to read.
        /// </summary>
        [DllImport(ENGINE_DLL, CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		[return: MarshalAs(UnmanagedType.I1)] 
		[ResourceExposure(ResourceScope.None)]
        unsafe private static extern void CPAPI_UiCommandResult(int cmd, [MarshalAs(UnmanagedType.LPWStr)]string res, int lenght);

        /// <summary>
        /// The managed name differs from the export name given in EntryPoint. It returns an owned
        /// string pointer that must be released with FreeString.
        /// </summary>
        [DllImport(ENGINE_DLL, EntryPoint = "CPAPI_AboutEngine", CallingConvention = CALL_Convention, CharSet = API_CharSet)]
        unsafe private static extern IntPtr CPAPI_GetAboutEngineInfo();
		[DllImport(ENGINE_DLL, CallingConvention = CALL_Convention, CharSet = API_CharSet)] 
		[return: MarshalAs(UnmanagedType.I1)] 
		[ResourceExposure(ResourceScope.None)]
		unsafe private static extern void CPAPI_Stop();
        [DllImport(ENGINE_DLL, CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		unsafe private static extern void CPAPI_OnAppState(int appstate);

		[DllImport(ENGINE_DLL, EntryPoint = "CPAPI_Graph_Pause", CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		[return: MarshalAs(UnmanagedType.I1)] 
		[ResourceExposure(ResourceScope.None)]
		unsafe private static extern bool Graph_Pause(int graphID);
		[DllImport(ENGINE_DLL, EntryPoint = "CPAPI_Graph_IsPaused", CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		[return: MarshalAs(UnmanagedType.I1)] 
		[ResourceExposure(ResourceScope.None)]
		unsafe private static extern bool Graph_IsPaused(int graphID);
        [DllImport(ENGINE_DLL, EntryPoint = "CPAPI_Graph_CreateScreenShot", CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		[ResourceExposure(ResourceScope.None)]
        unsafe private static extern IntPtr Graph_CreateScreenShot(int graphID, [MarshalAs(UnmanagedType.LPWStr)]string fname);
        /// <summary>
        /// Returns a raw pointer that EnAPI_Graph_GetTimeshiftIconUtc passes to its caller without
        /// reading or freeing it.
        /// </summary>
        [DllImport(ENGINE_DLL, CallingConvention = CALL_Convention, CharSet = API_CharSet)]
        unsafe private static extern IntPtr CPAPI_Graph_GetTimeshiftIcon(int graphID, long utcTime);

        [DllImport(ENGINE_DLL, CallingConvention = CALL_Convention, CharSet = API_CharSet)]
        [return: MarshalAs(UnmanagedType.I1)] 
        [ResourceExposure(ResourceScope.None)]
        unsafe private static extern bool CPAPI_Graph_SetECMPid(int graphID, int pid);
        [DllImport(ENGINE_DLL, CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		[return: MarshalAs(UnmanagedType.I1)] 
		[ResourceExposure(ResourceScope.None)]
		unsafe private static extern void CPAPI_Graph_UpdatePmtAgain(int graphID);

		[DllImport(ENGINE_DLL, CallingConvention = CALL_Convention, CharSet = API_CharSet)] 
		[return: MarshalAs(UnmanagedType.I1)] 
		[ResourceExposure(ResourceScope.None)]
		unsafe private static extern bool CPAPI_SetSyncRecordMode(bool en);

        /// <summary>
        /// The int result packs two things: the resulting graph ID, plus 65536 when the channel
        /// actually changed. EnAPI_SetChannel splits these apart.
        /// </summary>
        [DllImport(ENGINE_DLL, CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		unsafe private static extern int CPAPI_SetChannel(int graphID, [MarshalAs(UnmanagedType.LPWStr)]string chParams, [MarshalAs(UnmanagedType.LPWStr)]string provParams, [MarshalAs(UnmanagedType.LPWStr)]string extFields, long utcStartTime, int setmode, int forcePlaybackMode, int IDOfSetChannelOperation);

        [DllImport(ENGINE_DLL, CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		[return: MarshalAs(UnmanagedType.I1)] 
		[ResourceExposure(ResourceScope.None)]
        unsafe private static extern bool CPAPI_PlaybackFile([MarshalAs(UnmanagedType.LPWStr)]string fname, bool isTest, int startPositionSeconds);

        /// <summary>
        /// Returns an int that EnAPI_SetTransponder reads as a number of milliseconds.
        /// </summary>
        [DllImport(ENGINE_DLL, CallingConvention = CALL_Convention, CharSet = API_CharSet)]
        unsafe private static extern int CPAPI_SetTransponder([MarshalAs(UnmanagedType.LPWStr)]string trInfo, [MarshalAs(UnmanagedType.LPWStr)]string provParams, [MarshalAs(UnmanagedType.LPWStr)]string EpgChannel);

        [DllImport(ENGINE_DLL, EntryPoint = "CPAPI_SetSubtitles", CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		[return: MarshalAs(UnmanagedType.I1)] 
		[ResourceExposure(ResourceScope.None)]
		unsafe private static extern bool SetSubtitles(bool en, int pid, bool isTeletext);
		[DllImport(ENGINE_DLL, EntryPoint = "CPAPI_SetAudioPid", CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		[return: MarshalAs(UnmanagedType.I1)]
		[ResourceExposure(ResourceScope.None)]
		unsafe private static extern bool SetAudioPid(int graphID, int type, int pid);

		[DllImport(ENGINE_DLL, EntryPoint = "CPAPI_Graph_GetChannel", CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		unsafe private static extern IntPtr Graph_GetChannel(int graphID);
		[DllImport(ENGINE_DLL, EntryPoint = "CPAPI_Graph_GetSubChannels", CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		unsafe private static extern IntPtr Graph_GetSubChannels(int GraphID);
		[DllImport(ENGINE_DLL, EntryPoint = "CPAPI_StopChannel", CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		unsafe private static extern void StopChannel(int graphID);

		[DllImport(ENGINE_DLL, EntryPoint = "CPAPI_DebugGetMemoryReport", CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		unsafe private static extern IntPtr GetMemoryReport();

		[DllImport(ENGINE_DLL, EntryPoint = "CPAPI_GetEngineCodecsCaps", CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		unsafe private static extern int GetEngineCodecsCaps();


		/// <summary>
		/// Seeks within the timeshift buffer, either to an absolute position or by an offset,
		/// depending on isOffset. The generation value is passed through unchanged.
		/// </summary>
		[DllImport(ENGINE_DLL, CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		[return: MarshalAs(UnmanagedType.I1)] 
		[ResourceExposure(ResourceScope.None)]
		unsafe private static extern bool CPAPI_Graph_TimeShift_ChangePosition(int graphid, int seconds, bool isOffset, int generation);

		/// <summary>
		/// These imports are internal rather than private, so other classes in the assembly can
		/// reach the surface and window calls without going through the overrides.
		/// </summary>
		[DllImport(ENGINE_DLL, CallingConvention = CALL_Convention, CharSet = API_CharSet)]
        unsafe internal static extern IntPtr CPAPI_Graph_SetSurfaceOrParentWnd(int graphID, IntPtr surface, IntPtr osDepended);
		[DllImport(ENGINE_DLL, CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		unsafe internal static extern void CPAPI_Graph_Video_MoveWindow(int graphID, int x, int y, int w, int h, bool needToForeground);
		[DllImport(ENGINE_DLL, EntryPoint = "CPAPI_SetDisplaySize", CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		unsafe internal static extern void SetDisplaySize(int w, int h);

		[DllImport(ENGINE_DLL, EntryPoint = "CPAPI_MediaPlayerPlusPlayState", CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		unsafe private static extern void MediaPlayerPlusPlayState(int bufferingOrMinusForPlay);

		/// <summary>
		/// Starts a recording and returns a string pointer. EnAPI_Record_ThStart copies that string
		/// and frees the pointer.
		/// </summary>
		[DllImport(ENGINE_DLL, CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		unsafe private static extern IntPtr CPAPI_ThRecordStart(int graphID, [MarshalAs(UnmanagedType.LPWStr)]string filename, bool isManual, int durationSecondsOrMinus, int finishAction, bool useUiReceiver);
		[DllImport(ENGINE_DLL, EntryPoint = "CPAPI_ThRecordStop", CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		[return: MarshalAs(UnmanagedType.I1)] 
		[ResourceExposure(ResourceScope.None)]
		unsafe private static extern void Record_ThStop(int graphID, int recordID);


        [DllImport(ENGINE_DLL, EntryPoint = "CPAPI_GetRecordPossibility", CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		unsafe private static extern IntPtr API_GetRecordPossibility(int graphID);



		[DllImport(ENGINE_DLL, EntryPoint = "CPAPI_GetModulesList", CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		unsafe private static extern IntPtr Devices_GetModulesList(int listType);
		[DllImport(ENGINE_DLL, EntryPoint = "CPAPI_EnableModules", CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		[return: MarshalAs(UnmanagedType.I1)] 
		[ResourceExposure(ResourceScope.None)]
		unsafe private static extern bool Devices_EnableModules(int listType, [MarshalAs(UnmanagedType.LPWStr)]string devices);
		[DllImport(ENGINE_DLL, EntryPoint = "CPAPI_ShowModuleDialog", CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		[return: MarshalAs(UnmanagedType.I1)] 
		[ResourceExposure(ResourceScope.None)]
		unsafe private static extern bool Devices_DeviceShowDialog(IntPtr wndOr0, int listtype, [MarshalAs(UnmanagedType.LPWStr)]string devIDs, int graphID );
		[DllImport(ENGINE_DLL, EntryPoint = "CPAPI_Device_GetMisInfo", CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		unsafe private static extern IntPtr Devices_GetMisInfo(long devID );
		[DllImport(ENGINE_DLL, CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		[ResourceExposure(ResourceScope.None)]
		unsafe private static extern int CPAPI_Device_StaticCheckAttributes(uint devID, int attr);
        [DllImport(ENGINE_DLL, CallingConvention = CALL_Convention, CharSet = API_CharSet)]
        [return: MarshalAs(UnmanagedType.I1)]
        [ResourceExposure(ResourceScope.None)]
        unsafe private static extern bool CPAPI_Device_Diseq_DoCommand(uint devID, int cmd, int param);
        [DllImport(ENGINE_DLL, CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		[return: MarshalAs(UnmanagedType.I1)] 
		[ResourceExposure(ResourceScope.None)]
		unsafe private static extern bool CPAPI_Device_PlaytimeParser_PatParserScanNewChannels(uint devID, [MarshalAs(UnmanagedType.LPWStr)]string list);



		/// <summary>
		/// Passes a window message and its two pointer-sized parameters to the engine, and returns
		/// the engine's result unchanged.
		/// </summary>
		[DllImport(ENGINE_DLL, EntryPoint = "CPAPI_SendWmMessage", CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		unsafe private static extern IntPtr En_SendWmMessage(int msg, IntPtr wParam, IntPtr lParam);


		[DllImport(ENGINE_DLL, EntryPoint = "CPAPI_UIThreadCall", CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		unsafe private static extern void UIThreadCall();

		[DllImport(ENGINE_DLL, CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		unsafe internal static extern void CPAPI_SetVolume(int v);


		[DllImport(ENGINE_DLL, EntryPoint = "CPAPI_ThMediaProperties", CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		unsafe private static extern IntPtr ThMediaProperties(int graphID);
		[DllImport(ENGINE_DLL, EntryPoint = "CPAPI_ApSetSettings", CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		unsafe private static extern void AP_SetSettings(bool enabled, bool equalizerEnabled, int agcPeriudMS, bool agcFirstPeriud);

		/// <summary>
		/// Takes a master level followed by ten band levels, in positional order from b0 to b9.
		/// </summary>
		[DllImport(ENGINE_DLL, EntryPoint = "CPAPI_ApEqualizerSetBands", CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		[return: MarshalAs(UnmanagedType.I1)] 
		[ResourceExposure(ResourceScope.None)]
		unsafe private static extern bool AP_Equalizer_SetBands(int master, int b0, int b1, int b2, int b3, int b4, int b5, int b6, int b7, int b8, int b9);
		[DllImport(ENGINE_DLL, EntryPoint = "CPAPI_ApIsPressent", CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		unsafe private static extern int AP_IsPressent();
		[DllImport(ENGINE_DLL, EntryPoint = "CPAPI_ApSpecterEnable", CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		[return: MarshalAs(UnmanagedType.I1)] 
        [ResourceExposure(ResourceScope.None)]
        unsafe internal static extern bool AP_Specter_Enable(bool en);
		[DllImport(ENGINE_DLL, CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		unsafe private static extern IntPtr CPAPI_ApSpecterGetValues(int count, int max);
		[DllImport(ENGINE_DLL, EntryPoint = "CPAPI_GetRecordState", CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		unsafe private static extern IntPtr API_GetRecordState(int graphID, int recordID);
		[DllImport(ENGINE_DLL, EntryPoint = "CPAPI_Record_SetClipParameters", CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		[return: MarshalAs(UnmanagedType.I1)] 
		[ResourceExposure(ResourceScope.None)]
		unsafe private static extern bool Record_SetClipParameters(int recordID, [MarshalAs(UnmanagedType.LPWStr)]string fname, long endTume, int finishAction);
		[DllImport(ENGINE_DLL, EntryPoint = "CPAPI_ThGetAllState", CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		[ResourceExposure(ResourceScope.None)]
		unsafe private static extern IntPtr ThGetAllState();
		/// <summary>
		/// Fills a caller-supplied struct in place through ref. A false result means the struct
		/// contents should not be used.
		/// </summary>
		[DllImport(ENGINE_DLL, CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		[return: MarshalAs(UnmanagedType.I1)]
		[ResourceExposure(ResourceScope.None)]
		unsafe private static extern bool CPAPI_GetAllState2(ref NativeGraphPlaybackInfo info);
		[DllImport(ENGINE_DLL, CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		[return: MarshalAs(UnmanagedType.I1)] 
		[ResourceExposure(ResourceScope.None)]
		unsafe private static extern bool CPAPI_GetTimeShiftState(ref NativeTimeShiftStatus info);
        [DllImport(ENGINE_DLL, CallingConvention = CALL_Convention, CharSet = API_CharSet)]
        [return: MarshalAs(UnmanagedType.I1)]
        [ResourceExposure(ResourceScope.None)]
        unsafe private static extern bool CPAPI_GetErrorMessageText(ref NativeGetErrorText info);
		[DllImport(ENGINE_DLL, CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		unsafe private static extern IntPtr CPAPI_ThGetState(uint GraphID, int statemode);



        [DllImport(ENGINE_DLL, CallingConvention = CALL_Convention, CharSet = API_CharSet)]
        unsafe private static extern void CPAPI_SetNetworkConnectionStatusFromUI(uint devID, int state);

        [DllImport(ENGINE_DLL, EntryPoint = "CPAPI_SetSettings", CallingConvention = CALL_Convention, CharSet = API_CharSet)]
        unsafe private static extern bool API_SetSettings([MarshalAs(UnmanagedType.LPWStr)]string rec, [MarshalAs(UnmanagedType.LPWStr)]string av, [MarshalAs(UnmanagedType.LPWStr)]string dvb, [MarshalAs(UnmanagedType.LPWStr)]string ts, [MarshalAs(UnmanagedType.LPWStr)]string other, [MarshalAs(UnmanagedType.LPWStr)]string lng);
		[DllImport(ENGINE_DLL, EntryPoint = "CPAPI_SetCodecs", CallingConvention = CALL_Convention, CharSet = API_CharSet)]
        unsafe private static extern void API_SetCodecs(int posibility, [MarshalAs(UnmanagedType.LPWStr)]string codecs, bool bRemuxForOpenMAX, bool bSavePictureFromPreviousChannel);


        [DllImport(ENGINE_DLL, EntryPoint = "CPAPI_EnumCodecs", CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		unsafe private static extern IntPtr API_EnumCodecs([MarshalAs(UnmanagedType.LPWStr)]string type);

		[DllImport(ENGINE_DLL, EntryPoint = "CPAPI_Video_GetRenderSupportedCaps", CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		unsafe internal static extern int Video_GetRenderSupportedCaps([MarshalAs(UnmanagedType.LPWStr)]string renderIDor0);
		[DllImport(ENGINE_DLL, CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		[return: MarshalAs(UnmanagedType.I1)] 
		[ResourceExposure(ResourceScope.None)]
		unsafe private static extern bool CPAPI_ShowCodecProperties(IntPtr wndOrNull,[MarshalAs(UnmanagedType.I1)] bool graph, [MarshalAs(UnmanagedType.LPWStr)]string caption, [MarshalAs(UnmanagedType.LPWStr)]string id);
		[DllImport(ENGINE_DLL, EntryPoint = "CPAPI_Video_SetParam", CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		unsafe internal static extern void Video_SetParam(int graphID, int paramID, int value);
		[DllImport(ENGINE_DLL, EntryPoint = "CPAPI_Video_GetParam", CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		unsafe internal static extern int Video_GetParam(int graphID, int paramID);


        /// <summary>
        /// This import and CPAPI_Graph_Close are public, so code outside the class can call them
        /// directly. Doing so skips the possibility check and exception handling in the
        /// EnAPI_Graph_Select and EnAPI_Graph_Close overrides.
        /// </summary>
        [DllImport(ENGINE_DLL, EntryPoint = "CPAPI_Graph_Select", CallingConvention = CALL_Convention, CharSet = API_CharSet)]
        [return: MarshalAs(UnmanagedType.I1)]
        [ResourceExposure(ResourceScope.None)]
        public static extern bool Graph_Select(int graphID);
		[DllImport(ENGINE_DLL, CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		[return: MarshalAs(UnmanagedType.I1)] 
		[ResourceExposure(ResourceScope.None)]
		public static extern bool CPAPI_Graph_Close(int graphID);
		[DllImport(ENGINE_DLL, CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		unsafe private static extern IntPtr CPAPI_GraphsGetList();
		[DllImport(ENGINE_DLL, EntryPoint = "CPAPI_Graph_SetObject", CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		unsafe private static extern void Graph_SetObject(int graphid, int objecttype, IntPtr v);
		[DllImport(ENGINE_DLL, EntryPoint = "CPAPI_Graph_GetObject", CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		unsafe private static extern IntPtr Graph_GetObject(int graphid, int objecttype);

		[DllImport(ENGINE_DLL, EntryPoint = "CPAPI_ScannerCreate", CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		[return: MarshalAs(UnmanagedType.I1)] 
		[ResourceExposure(ResourceScope.None)]
		unsafe private static extern bool Scanner_Create([MarshalAs(UnmanagedType.LPWStr)]string providerParams, int SearchMode);
		[DllImport(ENGINE_DLL, EntryPoint = "CPAPI_ScannerDestroy", CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		unsafe private static extern void Scanner_Destroy();
		/// <summary>
		/// Frequency and symbol rate go across as ints. The two packed modulation values go across
		/// widened to long.
		/// </summary>
		[DllImport(ENGINE_DLL, CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		[return: MarshalAs(UnmanagedType.I1)] 
		[ResourceExposure(ResourceScope.None)]
		unsafe private static extern bool CPAPI_ScannerScanTransponder([MarshalAs(UnmanagedType.LPWStr)]string url, [MarshalAs(UnmanagedType.LPWStr)]string chName, [MarshalAs(UnmanagedType.LPWStr)]string groupName, int freq, int symbolrate,
			[MarshalAs(UnmanagedType.I1)] bool isVertPol, long dvbpack_uint32_t, long s2pack_uint32_t);

		/// <summary>
		/// Returns the scanner's channels starting at fromIndex, so a caller can fetch only the
		/// entries added since an earlier read.
		/// </summary>
		[DllImport(ENGINE_DLL, CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		unsafe private static extern IntPtr CPAPI_ScannerGetChannels(int fromIndex);
		[DllImport(ENGINE_DLL, CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		unsafe private static extern IntPtr CPAPI_ScannerGetDeliverySystemInfo();


		[DllImport(ENGINE_DLL, EntryPoint = "CPAPI_ScannerAbort", CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		[return: MarshalAs(UnmanagedType.I1)] 
		[ResourceExposure(ResourceScope.None)]
		unsafe private static extern bool Scanner_DoAbort();


		[DllImport(ENGINE_DLL, EntryPoint = "CPAPI_UpdateChannel", CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		unsafe private static extern IntPtr Scanner_UpdateChannel([MarshalAs(UnmanagedType.LPWStr)]string oldChannel);



        [DllImport(ENGINE_DLL, CallingConvention = CALL_Convention, CharSet = API_CharSet)]
        [return: MarshalAs(UnmanagedType.I1)]
        [ResourceExposure(ResourceScope.None)]
        unsafe private static extern bool CPAPI_Scanner_BlindStep([MarshalAs(UnmanagedType.LPWStr)]string prov, [MarshalAs(UnmanagedType.LPWStr)]string step);

		[DllImport(ENGINE_DLL, EntryPoint = "CPAPI_TeletextSetSettings", CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		[return: MarshalAs(UnmanagedType.I1)] 
		[ResourceExposure(ResourceScope.None)]
		unsafe private static extern bool Teletext_SetSettings(bool enableParser, int codepage);
		[DllImport(ENGINE_DLL, EntryPoint = "CPAPI_TeletextGetPage", CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		unsafe private static extern IntPtr Teletext_GetPage(int page, int subpage);
		[DllImport(ENGINE_DLL, EntryPoint = "CPAPI_TeletextGetPagesAccessMask", CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		unsafe private static extern IntPtr Teletext_GetPagesAccessMask();
		[DllImport(ENGINE_DLL, EntryPoint = "CPAPI_TeletextGetSubPagesAccessMask", CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		unsafe private static extern IntPtr Teletext_GetSubPagesAccessMask(int pagenum);
		/// <summary>
		/// Takes the caller's last known update number, which goes across as a 64-bit value.
		/// </summary>
		[DllImport(ENGINE_DLL, EntryPoint = "CPAPI_TeletextGetState", CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		unsafe private static extern IntPtr Teletext_GetState(long numberofupdate);

		[DllImport(ENGINE_DLL, CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		[return: MarshalAs(UnmanagedType.I1)]
		[ResourceExposure(ResourceScope.None)]
		unsafe private static extern bool CPAPI_CIMenuCommand(int cmd, int slot, int answer_imenu, [MarshalAs(UnmanagedType.LPWStr)]string answer_string);

		[DllImport(ENGINE_DLL, CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		[return: MarshalAs(UnmanagedType.I1)] 
		[ResourceExposure(ResourceScope.None)]
		unsafe private static extern bool CPAPI_MosaicRequest(int width, int height, int ChannelsCount, [MarshalAs(UnmanagedType.LPWStr)]string channels);


        [DllImport(ENGINE_DLL, CallingConvention = CALL_Convention, CharSet = API_CharSet)]
        unsafe private static extern IntPtr CPAPI_Dialogs_Get(int dialogID, uint devID);
        /// <summary>
        /// Returns a plain int that Dialogs_Set casts to EDialogResult.
        /// </summary>
        [DllImport(ENGINE_DLL, CallingConvention = CALL_Convention, CharSet = API_CharSet)]
        unsafe private static extern int CPAPI_Dialogs_Set(int dialogID, uint devID, [MarshalAs(UnmanagedType.LPWStr)]string data);


		[DllImport(ENGINE_DLL, CallingConvention = CALL_Convention, CharSet = API_CharSet)]
		unsafe private static extern IntPtr CPAPI_ReadChannelsFromFile([MarshalAs(UnmanagedType.LPWStr)]string fname);

		#endregion

		#region Constructors and DLL check code

        /// <summary>
        /// Sets the static back-API owner, which replaces the owner for every instance. It does not
        /// touch the engine; logging and preinit happen later.
        /// </summary>
        public DirectEngineAPI(CPC.Engines.ProgEngine.IDirectEngineApiBackApiOwner o, string logpath, BaseEngine.ELogMode logMode) 
		{
			DirectEngineApiBackApi.Owner = o;
			_LogMode = logMode;
			_LogPath = logpath;
        }
        
		protected void FirstEnableLogs(string path, BaseEngine.ELogMode logmode) 
		{
			// Without an owner, the whole step is skipped. The next line would call PreinitIfNeed
			// on that owner anyway, so nothing is set up half-way.
			if (DirectEngineApiBackApi.Owner == null)
				return;
			if (!this._bLogInited)
				this.EnAPI_EnableLog(path, (int)logmode);
		}

		/// <summary>
		/// Always returns true. IsPossible relies on it, so this wrapper always reports itself as
		/// usable.
		/// </summary>
		public static bool stIsPossible() 
		{
			return true;
        }
        
		public override bool IsPossible() 
		{
			return DirectEngineAPI.stIsPossible();
        }
        
		#endregion

		#region Public Engine API calls
	
		
		public override void EnAPI_EnableLog(string logPath, int loglevel) 
		{
			// The flag is set before the possibility check. A call made while the engine is not
			// possible still counts as done, and FirstEnableLogs will not retry it.
			this._bLogInited = true;
			if (!GlobalCPC.IsProgDVBEnginePossible) return;
			try {
				EnableLog(logPath, loglevel);
			} catch (System.Exception) 
			{
			}
		}

		/// <summary>
		/// Only some of the arguments are forwarded: bServiceMode and isProgDVB are not passed to
		/// the native call, and the Android SDK level goes across as 0.
		/// </summary>
		public override bool EnAPI_Preinit(bool bNoGraphMode, string configPath, bool bRestartApplication, bool bEnableCrashReport, bool bServiceMode, int customMode, string customParams, bool isProgDVB, bool asyncThreadMode) 
		{
            // The callbacks are registered before the native preinit runs, so they are already in
            // place for any event the engine raises from then on.
            SetBackApi(_saveAddEpgEvent, _saveGraphEvent, _saveAfterScanTransponder, _saveChangeTunerState, _saveMediaProperties, _saveNotSupportedChannel, _saveTextSubtitles, _saveBitmapSubtitles, _saveUpdateDynamicUrl, _saveUpdateRecordState, _saveVideoSize, _saveUiCall, _saveMPOpenUrl, _saveChangePlaybackMode, _saveChannelTextInfo, _savePlaybackFinished, _saveOnUiCommand, _savOnRemoteControlKey, _savMosaicImage, _savOnRequestRecreateOfSurface, _savOnOnChangeSpdifOverPcmMode, _savOnUiRecordStartStop, _savOnUiRecordTraffic);

			return CPAPI_Preinit(bNoGraphMode, configPath, bRestartApplication, bEnableCrashReport, customMode, customParams, 0, asyncThreadMode);
        }
        
		public override bool EnAPI_Start(bool notBeforeSetChannel) 
		{
			// Reads the owner without a null check, so the constructor must have received a
			// non-null owner before this is called. The handle is also kept in the static
			// _WndHandle.
			_WndHandle =  DirectEngineApiBackApi.Owner.GetMainWinHandleForEngineStart();

			return CPAPI_Start(_WndHandle, notBeforeSetChannel);
        }
        
		public override bool EnAPI_UnregistrationBackApi() 
		{
			try 
			{
				return UnregistrationBackApi();
			} catch {
			}
			return false;
        }
        
		public override void EnAPI_UiCommandResult(int cmd, string s) 
		{
			// The length is counted in UTF-16 code units, and a null string goes across with
			// length 0. For example, "abc" is sent with 3.
			CPAPI_UiCommandResult(cmd, s, s==null ? 0 : s.Length);
		}

        public override string GetAboutEngineInfo()
        {
            // Returns null when the engine is not possible or the native call throws. Otherwise it
            // copies the text and then frees the native pointer.
            if (!GlobalCPC.IsProgDVBEnginePossible) return null;

            try
            {
                IntPtr p;
                string t;
                p = CPAPI_GetAboutEngineInfo();
                t = DirectEngineAPIConvert.MyPtrToString(p);
                FreeString(p);
                return t;
            }
            catch
            {
            }

            return null;
        }

		public override void EnAPI_Stop() 
		{
			// Any exception from the native stop is swallowed, so callers get no sign that
			// stopping failed.
			try 
			{
				CPAPI_Stop();
			}catch{
			}
        }
        
		public override void EnAPI_Engine_OnAppState(BaseEngine.EApplicationState state) 
		{
			CPAPI_OnAppState((int)state);
		}

		public override void EnAPI_UIThreadCall() 
		{
			UIThreadCall();
		}

        public override IntPtr EnAPI_Graph_SetSurfaceOrParentWnd(BaseEngine.GraphID id, BaseEngine.VideoSurface.VideoSurfaceWrapper v, string debugStr)
        {
            // The OS-dependent argument is always IntPtr.Zero. A null wrapper sends a zero
            // surface; otherwise the wrapper's handle is sent, and a zero handle stays zero.
            IntPtr def = IntPtr.Zero;
            if (v == null)
                return CPAPI_Graph_SetSurfaceOrParentWnd(id.UnsafeID, IntPtr.Zero, def);

            return CPAPI_Graph_SetSurfaceOrParentWnd(id.UnsafeID, v == null || v.SurfaceHandleValue == IntPtr.Zero ? IntPtr.Zero : v.SurfaceHandleValue, def);
        }
		public override void EnAPI_Graph_Video_MoveWindow(BaseEngine.GraphID id, int x, int y, int w, int h, bool needToForeground) 
		{
			CPAPI_Graph_Video_MoveWindow(id.UnsafeID, x, y, w, h, needToForeground);
        }
        
		public override void EnAPI_SetDisplaySize(int w, int h) 
		{
			if (!GlobalCPC.IsProgDVBEnginePossible) return;
			try {
				SetDisplaySize(w, h);
			} catch {
            }
        }
        public override BaseEngine.GraphID EnAPI_SetChannel(BaseEngine.GraphID graphID, string chParams, string provParams, string extFields, long utcStartTime, BaseEngine.ESetChildChannelMode setmode, int forcePlaybackMode, int IDOfSetChannelOperation, out bool isChannelChanged)
        {
            try
            {
                int res;
                // The native result packs a change flag into the value. For example, 65539 becomes
                // isChannelChanged = true with graph 3, and 2 becomes false with graph 2. If the
                // call throws, the out flag is false and an invalid graph ID is returned.
                res = CPAPI_SetChannel(graphID.UnsafeID, chParams, provParams, extFields, utcStartTime, (int)setmode, forcePlaybackMode, IDOfSetChannelOperation);
                isChannelChanged = res >= 65536;
                if (isChannelChanged)
                {
                    res -= 65536;
                }
                return new BaseEngine.GraphID(res);
            }
            catch
            {
            }
            isChannelChanged = false;
            return BaseEngine.GraphID.Invalid();
        }

        public override bool EnAPI_PlaybackFile(string fname, bool isTest, TimeSpan startTime)
        {
            // The start time is truncated to whole seconds by the int cast. For example, 90.7
            // seconds becomes 90.
            return CPAPI_PlaybackFile(fname, isTest, (int)startTime.TotalSeconds);
        }

        public override TimeSpan EnAPI_SetTransponder(string trInfo, string provParams, string EpgChannel)
        {
            // The native int is read as milliseconds. For example, 1500 becomes a TimeSpan of 1.5
            // seconds.
            return TimeSpan.FromMilliseconds(CPAPI_SetTransponder(trInfo, provParams, EpgChannel));
        }

		public override bool EnAPI_SetSubtitles(bool en, int pid, bool isTeletext) 
		{
			return SetSubtitles(en, pid, isTeletext);
        }
		public override bool EnAPI_SetAudioPid(BaseEngine.GraphID graphID, int type, int pid) 
		{
			return SetAudioPid(graphID.UnsafeID, type, pid);
        }
        
		public override string EnAPI_Graph_GetChannel(BaseEngine.GraphID graphID) 
		{
			IntPtr res;

			// A zero pointer is returned as null. A real string is copied first and only then
			// released with FreeString, because the pointer must not be read after it is freed.
			res = Graph_GetChannel(graphID.UnsafeID);

			if (res == IntPtr.Zero)
				return null;

			string s =  DirectEngineAPIConvert.MyPtrToString(res);

			FreeString(res);
			return s;
        }
        
		public override string EnAPI_Graph_GetSubChannels(int graphID) 
		{
			// This method takes a raw int graph ID instead of a GraphID. It follows the same
			// copy-then-free order as EnAPI_Graph_GetChannel.
			IntPtr res = Graph_GetSubChannels(graphID);
			if (res == IntPtr.Zero)
				return null;
			string s =  DirectEngineAPIConvert.MyPtrToString(res);
            FreeString(res);
			return s;
        }
        
		public override void EnAPI_StopChannel(BaseEngine.GraphID graphID) 
		{
			StopChannel(graphID.UnsafeID);
		}

		public override bool EnAPI_Graph_Pause(BaseEngine.GraphID graphID) 
		{
			return Graph_Pause(graphID.UnsafeID);
		}

		public override bool EnAPI_Graph_IsPaused(BaseEngine.GraphID graphID) 
		{
			return Graph_IsPaused(graphID.UnsafeID);
		}

        public override string EnAPI_Graph_CreateScreenShot(BaseEngine.GraphID graphID, string fname)
        {
            IntPtr p;
            // The screenshot call returns a string pointer. Its text is copied before the pointer
            // is released.
            p = Graph_CreateScreenShot(graphID.UnsafeID, fname);
            if (p == IntPtr.Zero)
                return null;
            string s;
            s = DirectEngineAPIConvert.MyPtrToString(p);
            FreeString(p);
            return s;
        }

        public override IntPtr EnAPI_Graph_GetTimeshiftIconUtc(DateTime st)
        {
            // DateTime.MinValue maps to 0. A time that ToFileTimeUtc cannot convert, such as one
            // before the file-time epoch, throws; the exception is swallowed and 0 is sent
            // instead. Graph 0 is always used.
            long _time = 0;
            try
            {
                _time = (st == DateTime.MinValue ? 0 : st.ToFileTimeUtc());
            }
            catch
            {
            }
            return CPAPI_Graph_GetTimeshiftIcon(0, _time);
        }

        public override void EnAPI_Graph_UpdatePmtAgain(BaseEngine.GraphID graphID) 
		{
			CPAPI_Graph_UpdatePmtAgain(graphID.UnsafeID);
        }
        
		public override bool EnAPI_Graph_SetECMPid(BaseEngine.GraphID graphID, int pid)
		{
			return CPAPI_Graph_SetECMPid(graphID.UnsafeID, pid);
        }
        
		public override bool EnAPI_SetSyncRecordMode(bool en) 
		{
			return CPAPI_SetSyncRecordMode(en);
		}

        /// <summary>
        /// This static field is shared by all instances. It holds the window handle most recently
        /// passed to CPAPI_Start.
        /// </summary>
        private static IntPtr _WndHandle = IntPtr.Zero;

		public override string EnAPI_GetMemoryReport() 
		{
			IntPtr p;
			p = GetMemoryReport();
			if (p == IntPtr.Zero)
				return null;
			string s = DirectEngineAPIConvert.MyPtrToString(p);
            FreeString(p);
			return s;
        }
        
		/// <summary>
		/// The criticalMessage argument is not changed here. A null native string or an exception
		/// both produce an empty string, while a zero pointer produces null.
		/// </summary>
		public override string EnAPI_ThGetAllState(ref string criticalMessage) 
		{
            try
            {
                IntPtr p = ThGetAllState();
                if (p == IntPtr.Zero)
                    return null;
                string s = DirectEngineAPIConvert.MyPtrToString(p);
                FreeString(p);
                if (s == null)
                    return "";
                return s;
            }
            catch
            {
            }
            return "";
        }

		/// <summary>
		/// Starts at -1. It captures the managed thread ID of the first thread that calls
		/// EnAPI_ThGetAllState2 and then keeps that value.
		/// </summary>
		int g_DebugID = -1;
        public override GraphPlaybackInfo EnAPI_ThGetAllState2(ref string criticalMessage)
        {
            GraphPlaybackInfo ret = new GraphPlaybackInfo();
			// Lock and quality start at -1, so if the native call returns false the caller still
			// sees the "or minus" marker instead of 0.
			ret.Signal.m_bSignalLockedOrMinus = -1;
			ret.Signal.m_QualityOrMinus = -1;

			{
				if (this.g_DebugID < 0) {
					this.g_DebugID = System.Threading.Thread.CurrentThread.ManagedThreadId;
				}
			}

            NativeGraphPlaybackInfo _info = new NativeGraphPlaybackInfo( );
				if (CPAPI_GetAllState2(ref _info)) {
                    // The tuner type is narrowed to a byte before FromOldIfNeed maps it to the
                    // current tuner type values.
                    ret.TunerType = BaseTypes.TunerTypes.FromOldIfNeed((byte)_info.TunerType);
                    ret.Signal.m_LevelOrBufferingPercent = _info.m_SignalInfo_LevelOrBufferingPercent;
                    ret.Signal.m_LevelMDecibelOrMinus2 = _info.m_SignalInfo_LevelMDecibelOrMinus;
                    ret.Signal.m_QualityOrMinus = _info.m_SignalInfo_QualityOrMinus;
                    ret.Signal.m_bSignalLockedOrMinus = _info.m_SignalInfo_bSignalLockedOrMinus;
                    ret.Signal.m_bSignalPresentOrMinus = _info.m_SignalInfo_bSignalPresentOrMinus;
                    ret.Signal.m_bErrorMessagePresent = _info.m_SignalInfo_bErrorMessagePresent;
                    ret.Signal.m_TrafficCounter = _info.m_SignalInfo_TrafficCounter;
                    ret.Signal.m_NetworkStatus = (BaseEngine.ENetworkConnectionStatus)_info.m_SignalInfo_NetworkStatus;
                    ret.Signal.m_DroppedTraffic = _info.m_SignalInfo_DroppedTraffic;
                    ret.Signal.m_TrafficSpeedCurrent = _info.m_SignalInfo_TrafficSpeedCurrent;
                    ret.Signal.m_TrafficSpeedMiddle = _info.m_SignalInfo_TrafficSpeedMiddle;
                    ret.Signal.m_SNR = _info.m_DVB_SNR;
                    ret.Signal.m_BER = _info.m_DVB_BER;
                    ret.Signal.m_MinSNR = _info.m_DVB_MIN_SNR;
                    ret.Signal.m_Peers = _info.m_SignalInfo_Peers;
                    ret.bIsPaused2 = _info.bIsPaused;
                    ret.bIsCrypted2 = _info.bIsCrypted2;
                    ret.bNoKey = _info.bNoKey;
                    ret.IsMoreOneStream = _info.IsMoreOneStream;
                    ret.EnginePlayBackMode = (BaseTypes.EPlayerWay)(_info.EnginePlayBackMode);
                    ret.bIsTS = _info.bIsTS;
                    ret.VideoType = (BaseTypes.EVideoFormatType)_info.VideoType;
                    // When the engine flags an error message, this fetches the first critical
                    // error text for ID 0 through EnAPI_ThGetState and stores it in the ref
                    // argument. Otherwise the argument is left as it was.
                    if (ret.Signal.m_bErrorMessagePresent)
                        criticalMessage = EnAPI_ThGetState(0, EStateMode.FirstCriticalErrorMessage);
                }
            return ret;
        }

		/// <summary>
		/// Turns an engine file-time value into a UTC DateTime. Zero or negative values give
		/// DateTime.MinValue, and so does a value too large for DateTime, because FromFileTimeUtc
		/// throws and the exception is caught.
		/// </summary>
		private DateTime DateTimeFromInt64(long v) 
		{
			try 
			{
				if (v <= 0)
					return DateTime.MinValue;
				return System.DateTime.FromFileTimeUtc(v);
			}catch{
				return DateTime.MinValue;
			}
        }
        
		public override TimeShiftStatus GetTimeShiftState() 
		{
			try 
			{
				TimeShiftStatus ret = new TimeShiftStatus();
                NativeTimeShiftStatus _info = new NativeTimeShiftStatus();
				// If the native call returns false, the method returns a default TimeShiftStatus
				// rather than null. An exception anywhere in the method returns null.
				if (CPAPI_GetTimeShiftState(ref _info)) {
					ret.m_UtcBeginTime = DateTimeFromInt64(_info.m_UtcBeginTime);
                    ret.m_UtcEndTime = DateTimeFromInt64(_info.m_UtcEndTime);
                    ret.m_UtcViewTime = DateTimeFromInt64(_info.m_UtcViewTime);
                    ret.m_UtcRecordTime = DateTimeFromInt64(_info.m_UtcRecordTime);
                    ret.m_UtcStartRecordTime = DateTimeFromInt64(_info.m_UtcStartRecordTime);
                    ret.m_UtcEngineStartTime = DateTimeFromInt64(_info.m_UtcEngineStartTime);
                    ret.m_UtcProviderStartTime = DateTimeFromInt64(_info.m_UtcProviderStartTime);
                    ret.m_BufferUsedPercent = _info.m_BufferUsedInPercent;
					ret.m_Generation = _info.m_Generation;
					ret.m_Type = (BaseEngine.EPlaybackType)_info.m_PlaybackType;
				}
				return ret;
			} catch {
                return null;
            }
        }

        public override string GetErrorMessageText()
        {
            NativeGetErrorText s = new NativeGetErrorText();
            // The struct is filled in by reference. Its text is returned only when the native call
            // reports success; otherwise the result is null.
            if (CPAPI_GetErrorMessageText(ref s))
            {
                return s.m_ErrorText;
            }
            return null;
        }

		public override string EnAPI_ThGetState(uint graphIDOrDeviceID, CPC.Engines.ProgEngine.IEnginePlatformApi.EStateMode sm) 
		{
			// The ID is unsigned and may name either a graph or a device, depending on the state
			// mode. A zero pointer gives null, and a null copied string gives an empty string.
			IntPtr p = CPAPI_ThGetState(graphIDOrDeviceID, (int)sm);
			if (p == IntPtr.Zero)
				return null;

			string s = DirectEngineAPIConvert.MyPtrToString(p);
			FreeString(p);

			if (s == null)
				return "";
			return s;
        }

        public override void EnAPI_SetNetworkConnectionStatusFromUI(BaseTypes.DeviceID devID, BaseEngine.ENetworkConnectionStatus status)
        {
            try
            {
                if (GlobalCPC.IsProgDVBEnginePossible)
                {
                    // The device ID goes across in its All form and the status as its int value.
                    // Exceptions are swallowed.
                    CPAPI_SetNetworkConnectionStatusFromUI(devID.All, (int)status);
                }
            }
            catch { }
        }

		public override bool EnAPI_Graph_ChangePosition(BaseEngine.GraphID graphID, int seconds, bool isOffset, int generation) 
		{
			return CPAPI_Graph_TimeShift_ChangePosition(graphID.UnsafeID, seconds, isOffset, generation);
        }
        
		public override void EnAPI_MediaPlayerPlusPlayState(int bufferingOrMinusForPlay) 
		{
			MediaPlayerPlusPlayState(bufferingOrMinusForPlay);
		}

        public override string EnAPI_Record_ThStart(BaseEngine.GraphID graphID, string filename, bool isManual, int durationSecondsOrMinus, int finishAction, bool useUiReceiver)
        {
            IntPtr p;
            // Returns a string pointer from the record start call. The text is copied before
            // FreeString releases the pointer.
            p = CPAPI_ThRecordStart(graphID.UnsafeID, filename, isManual, durationSecondsOrMinus, finishAction, useUiReceiver);
            if (p == IntPtr.Zero)
                return null;
            string s;
            s = DirectEngineAPIConvert.MyPtrToString(p);
            FreeString(p);
            return s;
        }

		public override void EnAPI_Record_ThStop(BaseEngine.GraphID graphID, int recordID) 
		{
			Record_ThStop(graphID.UnsafeID, recordID);
        }
        
		public override string EnAPI_Record_GetPossibility(BaseEngine.GraphID graphID) 
		{
			// Returns null in three cases: the engine is not possible, the pointer is zero, or the
			// call throws.
			if (!GlobalCPC.IsProgDVBEnginePossible) return null;
            try
            {
                IntPtr p;
                p = API_GetRecordPossibility(graphID.UnsafeID);
                if (p == IntPtr.Zero)
                    return null;
                    
                    string s;
                    s = DirectEngineAPIConvert.MyPtrToString(p);
                    FreeString(p);
                    return s;
            } catch {
            }
            return null;
        }

		public override string EnAPI_Record_GetState(BaseEngine.GraphID graphID, int recordID) 
		{
            IntPtr p;
            p = API_GetRecordState(graphID.UnsafeID, recordID);
            if (p == IntPtr.Zero)
                return null;

            string s;
            s = DirectEngineAPIConvert.MyPtrToString(p);
            FreeString(p);
            return s;
        }

		public override bool EnAPI_Record_SetClipParameters(BaseEngine.RecordProcessID id, string fname, DateTime endTime, int finishaction) 
		{
			// DateTime.MinValue is sent as 0, meaning no end time. Any other value is sent as a
			// UTC file time.
			return Record_SetClipParameters(id.GetID(), fname, endTime == DateTime.MinValue ? 0 : endTime.ToFileTimeUtc(), finishaction);
        }
        
		#endregion


		#region Module Enable Start

		public override string EnAPI_Devices_GetList(BaseEngine.EModuleListType listtype) 
		{
			// Returns null when the engine is not possible, when the list pointer is zero, or when
			// the call throws.
			if (!CPC.Customization.GlobalCPC.IsProgDVBEnginePossible) return null;
			try {
				IntPtr p = Devices_GetModulesList((int)listtype);
				if (p == IntPtr.Zero) 
					return null;

				string s =  DirectEngineAPIConvert.MyPtrToString(p);
	            FreeString(p);

				return s;
			} catch {
			}
			return null;
		}

		public override bool EnAPI_Devices_StartDevices(string devices) 
		{
			// Always enables modules from the Devices list, whatever kind of IDs the string holds.
			return Devices_EnableModules((int)BaseEngine.EModuleListType.Devices, devices);
        }

        public override bool EnAPI_Devices_ShowDialog(System.IntPtr wndOr0, BaseTypes.DeviceID devID)
        {
            // The device ID is sent as its decimal string, and the dialog is tied to the current
            // graph.
            return Devices_DeviceShowDialog(wndOr0, (int)BaseEngine.EModuleListType.Devices, devID.All.ToString(), BaseEngine.GraphID.Current().UnsafeID);
        }

        public override string EnAPI_Devices_GetMisInfo(BaseTypes.DeviceID devID)
        {
                // This method does not check the pointer for zero before converting and freeing
                // it.
                IntPtr p = Devices_GetMisInfo(devID.All);
                string s = DirectEngineAPIConvert.MyPtrToString(p);
				FreeString(p);
                return s;
        }

		#endregion

		#region Device low-level

		public override int EnApi_Device_StaticCheckAttributes(BaseTypes.DeviceID dev, BaseEngine.DeviceInfo.EAttributes attr) 
		{
			return CPAPI_Device_StaticCheckAttributes(dev.All, (int)attr); 
        }
        public override bool EnApi_Device_Diseq_DoCommand(BaseTypes.DeviceID devid, EDiseq12PositionerCmd cmd, int param)
        {
            return CPAPI_Device_Diseq_DoCommand(devid.All, (int)cmd, param);
        }

		public override bool EnApi_Device_PlaytimeParser_PatParserScanNewChannels(BaseTypes.DeviceID devid, System.Collections.Generic.Dictionary<int, int> list) 
		{
			// Builds a flat list of key,value pairs. For example, {5:100, 7:200} becomes
			// "5,100,7,200" in the dictionary's enumeration order, and an empty dictionary sends
			// "".
			StringBuilder sb = new StringBuilder();
			foreach(int index in list.Keys) 
			{
				if (sb.Length > 0)
					sb.Append(',');
				sb.AppendFormat("{0},{1}", index, list[index]);
			}
			return CPAPI_Device_PlaytimeParser_PatParserScanNewChannels(devid.All, sb.ToString());
		}

		#endregion

		#region Low-level device api


		// ========================================
		// ==== Low-Level
		// ========================================

		public override IntPtr EnAPI_SendWmMessage(int msg, IntPtr wParam, IntPtr lParam) 
		{
			return En_SendWmMessage(msg, wParam, lParam);
        }

		#endregion

	
		#region Module/Remotes API


		public override bool Module_ShowDialog(IntPtr wndOr0, BaseEngine.EModuleListType type, string id, GraphID graphID) 
		{
			// The show-window counter is raised for the duration of the blocking native dialog
			// call and lowered again once the call returns normally.
			BaseEngine.PluginMenuItem.m_ShowWindowCounter++;
			bool ret = Devices_DeviceShowDialog(wndOr0, (int)type, id, graphID.UnsafeID);
			BaseEngine.PluginMenuItem.m_ShowWindowCounter--;
			return ret;
		}

		public override bool Module_Set(BaseEngine.EModuleListType type, string id) 
		{
			return Devices_EnableModules((int)type, id);
		}

		public override bool Module_Set(BaseEngine.EModuleListType type, System.Collections.Generic.List<BaseEngine.ModuleInfo> list) 
		{
			// Each module becomes "ID=1||" when enabled or "ID=0||" when disabled. For example, A
			// enabled and B disabled gives "A=1||B=0||". A null list sends an empty string.
			StringBuilder sb = new StringBuilder();
			if (list != null)
				foreach(BaseEngine.ModuleInfo item in list) 
				{
					sb.AppendFormat("{0}={1}||", item.ID, item.bEnabled ? 1 : 0);
				}
			return Devices_EnableModules((int)type, sb.ToString());
		}
		#endregion


		#region Misc API

		public override void EnAPI_SetVolume_loc(int v) 
		{
			// Does nothing when the engine is not possible, and swallows exceptions from the
			// native volume call.
			if (!GlobalCPC.IsProgDVBEnginePossible)
                return;
            
			try {
				CPAPI_SetVolume(v);
			} catch {
			}
		}

		public override string EnAPI_ThMediaProperties(BaseEngine.GraphID graphID) 
		{
            IntPtr p;
            // Returns a string pointer with the graph's media properties. The text is copied
            // before the pointer is freed.
            p = ThMediaProperties(graphID.UnsafeID);
            if (p == IntPtr.Zero)
                return null;

            string s;
            s = DirectEngineAPIConvert.MyPtrToString(p);
            FreeString(p);
            return s;
        }

		#endregion

		#region Audio Api

		public override void EnAPI_AP_SetSettings(bool enabled, bool equalizerEnabled, int agcPeriudMS, bool agcFirstPeriud)
		{
			AP_SetSettings(enabled, equalizerEnabled, agcPeriudMS, agcFirstPeriud);
		}

		public override bool EnAPI_AP_Equalizer_SetBands(int master, int b0, int b1, int b2, int b3, int b4, int b5, int b6, int b7, int b8, int b9)
		{
			return AP_Equalizer_SetBands(master, b0, b1, b2, b3, b4, b5, b6, b7, b8, b9);
		}

		public override CPC.Engines.ProgEngine.IEnginePlatformApi.EAPState EnAPI_AP_IsPressent()
		{
			try 
			{
				// The native int is cast straight to EAPState. An exception makes the method
				// report NotEnabled.
				return (CPC.Engines.ProgEngine.IEnginePlatformApi.EAPState) AP_IsPressent();
			} catch {
            }
            return CPC.Engines.ProgEngine.IEnginePlatformApi.EAPState.NotEnabled;
        }

		public override bool EnAPI_AP_Specter_Enable(bool en)
		{
			// Returns false when the engine is not possible or the native call throws.
			if (!GlobalCPC.IsProgDVBEnginePossible) return false;
			try {
				return AP_Specter_Enable(en);
			} catch {
			}
			return false;
		}

		public override string EnAPI_AP_Specter_GetValues(int count, int max) 
		{
            IntPtr p;
            // The count and maximum are passed through unchanged. The returned text is copied and
            // then freed.
            p = CPAPI_ApSpecterGetValues(count, max);
            if (p == IntPtr.Zero)
                return null;

            string s;
            s = DirectEngineAPIConvert.MyPtrToString(p);
            FreeString(p);
            return s;
		}

		#endregion

		#region === Register Api


		// ==== AVCore

		public override bool EnAPI_SetSettings(string rec, string av, string dvb, string ts, string other, string lng) 
		{
			return API_SetSettings(rec, av, dvb, ts, other, lng);
		}

		public void PreinitAndEnableLogsBeforeUseNotStartedEngine() 
		{
            // Enables logging at most once and then lets the owner preinit if it needs to. Both
            // steps rely on the path and mode stored by the constructor.
            FirstEnableLogs(_LogPath, _LogMode);
            DirectEngineApiBackApi.Owner.PreinitIfNeed(_LogPath, _LogMode);
        }

		public override void EnAPI_SetCodecs(int posibility, string codecs, bool bRemuxForOpenMAX, bool bSavePictureFromPreviousChannel) 
		{
			// The preinit step comes first, so the codec list can be set before the engine has
			// been started.
			PreinitAndEnableLogsBeforeUseNotStartedEngine();
			
			API_SetCodecs(posibility, codecs, bRemuxForOpenMAX, bSavePictureFromPreviousChannel);
		}

		public override string EnAPI_EnumCodecs(string type) 
		{
			// As with EnAPI_SetCodecs, the engine is preinitialised before the codec enumeration
			// call.
			PreinitAndEnableLogsBeforeUseNotStartedEngine();
			
			IntPtr p = API_EnumCodecs(type);

			if (p == IntPtr.Zero)
				return null;

			string s = DirectEngineAPIConvert.MyPtrToString(p);

            FreeString(p);

			return s;
		}

		public override BaseEngine.EVideoRenderCaps EnAPI_Video_GetRenderSupportedCaps(string renderIDor0) 
		{
			// The native int is cast directly to the render caps enum. Passing a null or zero
			// render ID is allowed by the parameter's name.
			return (BaseEngine.EVideoRenderCaps)Video_GetRenderSupportedCaps(renderIDor0);
		}

		public override void EnAPI_Video_SetParam(BaseEngine.GraphID graphid, CPC.Engines.ProgEngine.IEnginePlatformApi.EVideoParamID paramID, int value) 
		{
			Video_SetParam(graphid.UnsafeID, (int)paramID, value);
		}

		public override int EnAPI_Video_GetParam(BaseEngine.GraphID graphid, CPC.Engines.ProgEngine.IEnginePlatformApi.EVideoParamID paramID) 
		{
			return Video_GetParam(graphid.UnsafeID, (int)paramID);
		}

		public override bool EnAPI_ShowCodecProperties(IntPtr wndHandleOrNull, bool graph, string caption, string id) 
		{
			// The handle passed in is overwritten, so the native dialog always receives
			// IntPtr.Zero as its window.
			wndHandleOrNull = IntPtr.Zero;
			return CPAPI_ShowCodecProperties(wndHandleOrNull, graph, caption, id);
		}

		public override CPC.Engines.ProgEngine.IEnginePlatformApi.EEngineCodecsCaps EnAPI_GetEngineCodecsCaps() 
		{
			// When the engine is not possible, or the native call throws, the result is the zero
			// value of EEngineCodecsCaps.
			if (!CPC.Customization.GlobalCPC.IsProgDVBEnginePossible) return (CPC.Engines.ProgEngine.IEnginePlatformApi.EEngineCodecsCaps)0;
			try {
				return (CPC.Engines.ProgEngine.IEnginePlatformApi.EEngineCodecsCaps)GetEngineCodecsCaps();
			} catch {
			}
			return (CPC.Engines.ProgEngine.IEnginePlatformApi.EEngineCodecsCaps)0;
		}

		//===== Graphs internal access over API ============
        public override bool EnAPI_Graph_Select(GraphID graphID)
        {
            // Returns false when the engine is not possible or the select call throws.
            // EnAPI_Graph_Close follows the same pattern.
            if (!GlobalCPC.IsProgDVBEnginePossible) return false;
            try
            {
                return Graph_Select(graphID.UnsafeID);
            }
            catch
            {
                return false;
            }
        }

        public override bool EnAPI_Graph_Close(GraphID graphID)
        {
            if (!GlobalCPC.IsProgDVBEnginePossible) return false;
            try
            {
                return CPAPI_Graph_Close(graphID.UnsafeID);
            }
            catch
            {
                return false;
            }
        }

        public override string EnAPI_GraphsGetList()
        {
            IntPtr p;
            // The list of graphs arrives as one engine string. It is copied and then freed.
            p = CPAPI_GraphsGetList();
            if (p == IntPtr.Zero)
                return null;
            string s;
            s = DirectEngineAPIConvert.MyPtrToString(p);
            FreeString(p);
            return s;
        }

        public override void EnAPI_Graph_SetObject(BaseEngine.GraphID graphid, CPC.Engines.ProgEngine.IEnginePlatformApi.EObjectType objectType, IntPtr v)
        {
            Graph_SetObject(graphid.UnsafeID, (int)objectType, v);
        }

        public override IntPtr EnAPI_Graph_GetObject(BaseEngine.GraphID graphid, CPC.Engines.ProgEngine.IEnginePlatformApi.EObjectType objectType)
        {
            // Returns IntPtr.Zero when the engine is not possible or the call throws. Any other
            // pointer is passed on without being read.
            if (!GlobalCPC.IsProgDVBEnginePossible) return System.IntPtr.Zero;
            try
            {
                return Graph_GetObject(graphid.UnsafeID, (int)objectType);
            }
            catch
            {
                return System.IntPtr.Zero;
            }
        }
        //==========================================

        public override bool EnAPI_Scanner_Create(string providerParams, BaseEngine.EScannerMode searchMode)
        {
            // The search mode enum goes across as its int value, and the native bool result is
            // returned as it is.
            return Scanner_Create(providerParams, (int)searchMode);
        }

        public override void EnAPI_Scanner_Destroy()
        {
            try
            {
                Scanner_Destroy();
            }
            catch
            {
            }
        }

        public override bool EnAPI_Scanner_ScanTransponder(BaseTypes.TransponderInfo tr)
        {
            // The packed modulation values are read through their Value members and sent as longs.
            return CPAPI_ScannerScanTransponder(tr.m_Url, tr.m_ChName, tr.m_GroupName, tr.m_Frequency, tr.m_SymbolRate, tr.m_IsVertPol, tr.m_DvbModulationPack.Value, tr.m_S2Ext.Value);
        }

        public override string EnAPI_Scanner_GetChannels(int fromIndex)
        {
            IntPtr p;
            p = CPAPI_ScannerGetChannels(fromIndex);
            if (p == IntPtr.Zero)
                return null;

            // This text is decoded with MyPtrToStringUTF rather than MyPtrToString. The same
            // applies to the delivery system info below.
            string s =  DirectEngineAPIConvert.MyPtrToStringUTF(p);
                return s;
        }

        public override string EnAPI_Scanner_GetDeliverySystemInfo()
        {
            IntPtr p;
            p = CPAPI_ScannerGetDeliverySystemInfo();
            if (p == IntPtr.Zero)
                return null;

            string s =  DirectEngineAPIConvert.MyPtrToStringUTF(p);
                return s;
        }

        public override bool EnAPI_Scanner_DoAbort()
        {
            try
            {
                // An exception during abort is reported as false.
                return Scanner_DoAbort();
            }
            catch
            {
            }
            return false;
        }

        public override string EnAPI_Scanner_UpdateChannel(string oldChannel)
        {
            IntPtr p;
            // Sends the old channel text and returns the engine's updated text, or null when the
            // pointer is zero.
            p = Scanner_UpdateChannel(oldChannel);
            if (p == IntPtr.Zero)
                return null;
            string s;
            s = DirectEngineAPIConvert.MyPtrToString(p);
            FreeString(p);
            return s;
        }

        public override bool EnAPI_Scanner_HardwareBlindSearch(string provParam, string stepParams)
        {
            return CPAPI_Scanner_BlindStep(provParam, stepParams);
        }


		#region ===== Teletext

		public override bool EnAPI_Teletext_SetSettings(bool enableParser, int codepage) 
		{
			return Teletext_SetSettings(enableParser, codepage);
		}

		public override string EnAPI_Teletext_GetPage(int page, int subpage) 
		{
			IntPtr p = Teletext_GetPage(page, subpage);
			if (p == IntPtr.Zero)
				return null;
			// The page is read directly as a null-terminated UTF-16 string through
			// Marshal.PtrToStringUni, then freed.
			string s = Marshal.PtrToStringUni(p);
			FreeString(p);
			return s;
		}

		public override string EnAPI_Teletext_GetPagesAccessMask() 
		{
            IntPtr p;
            p = Teletext_GetPagesAccessMask();
            if (p == IntPtr.Zero)
				return null;
			string s = DirectEngineAPIConvert.MyPtrToString(p);
            FreeString(p);
			return s;
		}

		public override string EnAPI_Teletext_GetSubPagesAccessMask(int pagenum) 
		{
            IntPtr p;
            p = Teletext_GetSubPagesAccessMask(pagenum);
            if (p == IntPtr.Zero)
				return null;
			string s = DirectEngineAPIConvert.MyPtrToString(p);
            FreeString(p);
			return s;
		}

		public override string EnAPI_Teletext_GetState(long numberofupdate) 
		{
            IntPtr p;
            p = Teletext_GetState(numberofupdate);
            if (p == IntPtr.Zero)
                return null;
            string s;
            s = DirectEngineAPIConvert.MyPtrToString(p);
            FreeString(p);
            return s;
        }
		#endregion

		#region === CIMenuCommand (CICommands_NotDetected = 0,		CICommands_Close = 1,		CICommands_EnterMenu= 2,		CICommands_Answer = 3,		CICommands_MMI_Reset = 4,))

		public override bool EnAPI_CIMenuCommand(CPC.Engines.ProgEngine.IEnginePlatformApi.ECIMenuCmd cmd, int slot, int answer_imenu, string answer_string) 
		{
			// The command enum goes across as an int, together with the slot number, the menu
			// answer index and the answer text.
			return CPAPI_CIMenuCommand((int)cmd, slot, answer_imenu, answer_string);
        }

        #endregion

		public override bool EnApi_MosaicRequest(int width, int height, int ChannelsCount, string channels) 
		{
			return CPAPI_MosaicRequest(width, height, ChannelsCount, channels);
        }

        /// <summary>
        /// This base implementation always returns -1 and makes no native call.
        /// </summary>
        public virtual int Reg_Set(CPC.Engines.ProgEngine.IEnginePlatformApi.ECPDialogs dialogID, string data)
        {
            return -1;
        }

		public override string Dialogs_Get(CPC.Engines.ProgEngine.IEnginePlatformApi.ECPDialogs dialogID, DeviceID devID) 
		{
			// A zero pointer or an exception both give null. Otherwise the dialog text is copied
			// and then freed.
			try 
			{
				IntPtr p;
				p = CPAPI_Dialogs_Get((int)dialogID, devID.All);
				if (p == IntPtr.Zero)
					return null;
				string s;
				s = DirectEngineAPIConvert.MyPtrToString(p);
				FreeString(p);
				return s;
			}
			catch
            {
            }
            return null;
        }

		public override CPC.Engines.ProgEngine.IEnginePlatformApi.EDialogResult Dialogs_Set(CPC.Engines.ProgEngine.IEnginePlatformApi.ECPDialogs dialogID, DeviceID devID, string data) 
		{
			try 
			{
				// An exception gives EDialogResult.Error. Otherwise the native int is cast
				// directly to the result enum.
				return (CPC.Engines.ProgEngine.IEnginePlatformApi.EDialogResult)	CPAPI_Dialogs_Set((int)dialogID, devID.All, data);
			}catch {
            }
            return CPC.Engines.ProgEngine.IEnginePlatformApi.EDialogResult.Error;
        }

		public override string RawReadChannelsFromFile(string fname) 
		{
            IntPtr p;
            p = CPAPI_ReadChannelsFromFile(fname);
            // A zero pointer gives string.Empty here, while most other getters in this class
            // return null.
            if (p == IntPtr.Zero)
				return string.Empty;
			string s = DirectEngineAPIConvert.MyPtrToString(p);
            FreeString(p);
			return s;
		}

		public override void CPP_SaveText(string fname, string text, bool isAppnedOrNew) 
		{
			try 
			{
				// A true flag appends to the file and false replaces it, with UTF-8 in both cases.
				// Failures are written to the console and are not rethrown.
				if (isAppnedOrNew)
					System.IO.File.AppendAllText(fname, text, Encoding.UTF8);
				else 
					System.IO.File.WriteAllText(fname, text,Encoding.UTF8);
			} catch (Exception exc) 
			{
				Console.WriteLine("Error! SaveText crash! " + exc.ToString());
			}
		}

		public override string CPP_GetMAC() 
		{
			// Always returns an empty string and makes no native call.
			return "";
		}

		#endregion

	}	// end of class DirectEngineAPI
}
