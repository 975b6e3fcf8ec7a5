/*
 * Declares, as abstract members, every call the program makes into the native DVB engine, plus the
 * integer-backed enums some of those calls take. The static g_EnginePlatformApi hands out
 * whichever wrapper EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi holds. Callers such as
 * ProgEngine, ProgDvbEqualizer and DirectEngineApiBackApiOwner go through it rather than holding
 * an instance of their own. Several members mirror the structs in DirectEngineAPIConvert, and
 * others return delimited text that callers parse.
 */
using System;
using BaseEngine;
using BaseTypes;

namespace CPC.Engines.ProgEngine
{
    // The native DVB engine's API as the program calls it (an abstract class despite its name):
    // EngineWrapper.ProgEngine.DirectEngineAPI implements it over the engine library.
    public abstract class IEnginePlatformApi
    {
        // The engine in use: the one EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi wraps.
        public static IEnginePlatformApi g_EnginePlatformApi
        {
            // Read anew on each access, so it is null until g_DefaultEnginePlatformApi is set;
            // SendBands, PreinitIfNeed, Engine_Stop and IsProgEngineLoaded all check for null
            // before calling it.
            get { return EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi?.OsWrapper; }
        }

        // The enums below carry the engine's numbers, passed through as ints.
        public enum EAPState
        {
            /// <summary>
            /// The values are 0, 1, 2 in declared order, and those ints are what reach the engine,
            /// so an entry must not be inserted or reordered.
            /// </summary>
            NotEnabled,
            NotPresent,
            IsPresent,
        }

        public enum EStateMode
        {
            /// <summary>
            /// The only named mode and value 0; any other mode given to EnAPI_ThGetState has to be
            /// a cast int.
            /// </summary>
            FirstCriticalErrorMessage,
        }

        public enum EDialogResult
        {
            /// <summary>
            /// Error is value 0, so a default EDialogResult reads as Error.
            /// </summary>
            Error,
        }

        /// <summary>
        /// No members are named here or in ECPDialogs, so their values exist only as default 0 or
        /// casts from int.
        /// </summary>
        public enum ECIMenuCmd
        {
        }

        public enum ECPDialogs
        {
        }

        /// <summary>
        /// Flags lets returned bits combine, though no bit is named.
        /// </summary>
        [Flags]
        public enum EEngineCodecsCaps
        {
        }

        /// <summary>
        /// Empty like the enums above; EnAPI_Graph_SetObject and EnAPI_Graph_GetObject take its
        /// values as casts.
        /// </summary>
        public enum EObjectType
        {
        }

        public enum EVideoParamID
        {
        }

        /// <summary>
        /// IsProgEngineLoaded needs both a non-null wrapper and true from this.
        /// </summary>
        public abstract bool IsPossible();
        public abstract void EnAPI_EnableLog(string logPath, int loglevel);
        /// <summary>
        /// PreinitIfNeed calls this once per owner, with bNoGraphMode true, configPath the folder
        /// holding the log file, customMode 0, customParams empty, isProgDVB true and
        /// asyncThreadMode false.
        /// </summary>
        public abstract bool EnAPI_Preinit(bool bNoGraphMode, string configPath, bool bRestartApplication, bool bEnableCrashReport, bool bServiceMode, int customMode, string customParams, bool isProgDVB, bool asyncThreadMode);
        public abstract bool EnAPI_Start(bool notBeforeSetChannel);
        public abstract bool EnAPI_UnregistrationBackApi();
        public abstract void EnAPI_UiCommandResult(int cmd, string s);
        public abstract string GetAboutEngineInfo();
        /// <summary>
        /// ProgEngine.Engine_Stop clears its graphs before this call, so a later GetGraph creates a
        /// fresh current graph.
        /// </summary>
        public abstract void EnAPI_Stop();
        public abstract void EnAPI_Engine_OnAppState(EApplicationState state);
        public abstract void EnAPI_UIThreadCall();
        public abstract IntPtr EnAPI_Graph_SetSurfaceOrParentWnd(GraphID id, BaseEngine.VideoSurface.VideoSurfaceWrapper v, string debugStr);
        public abstract void EnAPI_Graph_Video_MoveWindow(GraphID id, int x, int y, int w, int h, bool needToForeground);
        public abstract void EnAPI_SetDisplaySize(int w, int h);
        /// <summary>
        /// graphID may be GraphID.Current(), whose IsCurrent marks the current graph rather than a
        /// stored id, as ProgEngine and CurrentChannelStore treat it.
        /// </summary>
        public abstract GraphID EnAPI_SetChannel(GraphID graphID, string chParams, string provParams, string extFields, long utcStartTime, ESetChildChannelMode setmode, int forcePlaybackMode, int IDOfSetChannelOperation, out bool isChannelChanged);
        public abstract bool EnAPI_PlaybackFile(string fname, bool isTest, TimeSpan startTime);
        public abstract TimeSpan EnAPI_SetTransponder(string trInfo, string provParams, string EpgChannel);
        public abstract bool EnAPI_SetSubtitles(bool en, int pid, bool isTeletext);
        public abstract bool EnAPI_SetAudioPid(GraphID graphID, int type, int pid);
        public abstract string EnAPI_Graph_GetChannel(GraphID graphID);
        public abstract string EnAPI_Graph_GetSubChannels(int graphID);
        public abstract void EnAPI_StopChannel(GraphID graphID);
        public abstract bool EnAPI_Graph_Pause(GraphID graphID);
        public abstract bool EnAPI_Graph_IsPaused(GraphID graphID);
        public abstract string EnAPI_Graph_CreateScreenShot(GraphID graphID, string fname);
        public abstract IntPtr EnAPI_Graph_GetTimeshiftIconUtc(DateTime st);
        public abstract void EnAPI_Graph_UpdatePmtAgain(GraphID graphID);
        public abstract bool EnAPI_Graph_SetECMPid(GraphID graphID, int pid);
        public abstract bool EnAPI_SetSyncRecordMode(bool en);
        public abstract string EnAPI_GetMemoryReport();
        /// <summary>
        /// criticalMessage is passed by ref, so the string the caller supplies may be replaced on
        /// return.
        /// </summary>
        public abstract string EnAPI_ThGetAllState(ref string criticalMessage);
        /// <summary>
        /// The returned GraphPlaybackInfo has the same fields as NativeGraphPlaybackInfo, with the
        /// ints for tuner, network status, playback mode and video type typed as enums.
        /// </summary>
        public abstract GraphPlaybackInfo EnAPI_ThGetAllState2(ref string criticalMessage);
        /// <summary>
        /// Pairs with NativeTimeShiftStatus, and GetErrorMessageText with NativeGetErrorText, as
        /// the comment in DirectEngineAPIConvert names them.
        /// </summary>
        public abstract TimeShiftStatus GetTimeShiftState();
        public abstract string GetErrorMessageText();
        /// <summary>
        /// Takes a raw uint that is either a graph id or a device id, and an EStateMode.
        /// </summary>
        public abstract string EnAPI_ThGetState(uint graphIDOrDeviceID, EStateMode sm);
        public abstract void EnAPI_SetNetworkConnectionStatusFromUI(DeviceID devID, ENetworkConnectionStatus status);
        public abstract bool EnAPI_Graph_ChangePosition(GraphID graphID, int seconds, bool isOffset, int generation);
        public abstract void EnAPI_MediaPlayerPlusPlayState(int bufferingOrMinusForPlay);
        public abstract string EnAPI_Record_ThStart(GraphID graphID, string filename, bool isManual, int durationSecondsOrMinus, int finishAction, bool useUiReceiver);
        public abstract void EnAPI_Record_ThStop(GraphID graphID, int recordID);
        public abstract string EnAPI_Record_GetPossibility(GraphID graphID);
        public abstract string EnAPI_Record_GetState(GraphID graphID, int recordID);
        public abstract bool EnAPI_Record_SetClipParameters(RecordProcessID id, string fname, DateTime endTime, int finishaction);
        public abstract string EnAPI_Devices_GetList(EModuleListType listtype);
        public abstract bool EnAPI_Devices_StartDevices(string devices);
        public abstract bool EnAPI_Devices_ShowDialog(System.IntPtr wndOr0, DeviceID devID);
        public abstract string EnAPI_Devices_GetMisInfo(DeviceID devID);
        public abstract int EnApi_Device_StaticCheckAttributes(DeviceID dev, DeviceInfo.EAttributes attr);
        public abstract bool EnApi_Device_Diseq_DoCommand(DeviceID devid, EDiseq12PositionerCmd cmd, int param);
        public abstract bool EnApi_Device_PlaytimeParser_PatParserScanNewChannels(DeviceID devid, System.Collections.Generic.Dictionary<int, int> list);
        public abstract IntPtr EnAPI_SendWmMessage(int msg, IntPtr wParam, IntPtr lParam);
        public abstract bool Module_ShowDialog(IntPtr wndOr0, EModuleListType type, string id, GraphID graphID);
        public abstract bool Module_Set(EModuleListType type, string id);
        /// <summary>
        /// Overload of the string form: takes a whole list of ModuleInfo rather than one id.
        /// </summary>
        public abstract bool Module_Set(EModuleListType type, System.Collections.Generic.List<ModuleInfo> list);
        public abstract void EnAPI_SetVolume_loc(int v);
        public abstract string EnAPI_ThMediaProperties(GraphID graphID);
        /// <summary>
        /// ProgDvbEqualizer calls this before every band update, with enabled true,
        /// equalizerEnabled false only for its none preset, agcPeriudMS 0 and agcFirstPeriud false.
        /// </summary>
        public abstract void EnAPI_AP_SetSettings(bool enabled, bool equalizerEnabled, int agcPeriudMS, bool agcFirstPeriud);
        /// <summary>
        /// b0 to b9 are ProgDvbEqualizer's bands from 31 Hz to 16 kHz in order, each in -20..20,
        /// and master is passed as 0.
        /// </summary>
        public abstract bool EnAPI_AP_Equalizer_SetBands(int master, int b0, int b1, int b2, int b3, int b4, int b5, int b6, int b7, int b8, int b9);
        public abstract EAPState EnAPI_AP_IsPressent();
        public abstract bool EnAPI_AP_Specter_Enable(bool en);
        public abstract string EnAPI_AP_Specter_GetValues(int count, int max);
        public abstract bool EnAPI_SetSettings(string rec, string av, string dvb, string ts, string other, string lng);
        public abstract void EnAPI_SetCodecs(int posibility, string codecs, bool bRemuxForOpenMAX, bool bSavePictureFromPreviousChannel);
        /// <summary>
        /// Returns one codec per line as "id=name"; EnginePlatformApiCPCImp splits on CR and LF,
        /// and a line whose '=' is missing or first becomes both id and name.
        /// </summary>
        public abstract string EnAPI_EnumCodecs(string type);
        public abstract EVideoRenderCaps EnAPI_Video_GetRenderSupportedCaps(string renderIDor0);
        public abstract void EnAPI_Video_SetParam(GraphID graphid, EVideoParamID paramID, int value);
        public abstract int EnAPI_Video_GetParam(GraphID graphid, EVideoParamID paramID);
        public abstract bool EnAPI_ShowCodecProperties(IntPtr wndHandleOrNull, bool graph, string caption, string id);
        public abstract EEngineCodecsCaps EnAPI_GetEngineCodecsCaps();
        public abstract bool EnAPI_Graph_Select(GraphID graphID);
        public abstract bool EnAPI_Graph_Close(GraphID graphID);
        public abstract string EnAPI_GraphsGetList();
        public abstract void EnAPI_Graph_SetObject(GraphID graphid, EObjectType objectType, IntPtr v);
        public abstract IntPtr EnAPI_Graph_GetObject(GraphID graphid, EObjectType objectType);
        public abstract bool EnAPI_Scanner_Create(string providerParams, EScannerMode searchMode);
        public abstract void EnAPI_Scanner_Destroy();
        public abstract bool EnAPI_Scanner_ScanTransponder(TransponderInfo tr);
        public abstract string EnAPI_Scanner_GetChannels(int fromIndex);
        public abstract string EnAPI_Scanner_GetDeliverySystemInfo();
        public abstract bool EnAPI_Scanner_DoAbort();
        public abstract string EnAPI_Scanner_UpdateChannel(string oldChannel);
        public abstract bool EnAPI_Scanner_HardwareBlindSearch(string provParam, string stepParams);
        public abstract bool EnAPI_Teletext_SetSettings(bool enableParser, int codepage);
        public abstract string EnAPI_Teletext_GetPage(int page, int subpage);
        public abstract string EnAPI_Teletext_GetPagesAccessMask();
        public abstract string EnAPI_Teletext_GetSubPagesAccessMask(int pagenum);
        public abstract string EnAPI_Teletext_GetState(long numberofupdate);
        public abstract bool EnAPI_CIMenuCommand(ECIMenuCmd cmd, int slot, int answer_imenu, string answer_string);
        public abstract bool EnApi_MosaicRequest(int width, int height, int ChannelsCount, string channels);
        public abstract string Dialogs_Get(ECPDialogs dialogID, DeviceID devID);
        public abstract EDialogResult Dialogs_Set(ECPDialogs dialogID, DeviceID devID, string data);
        public abstract string RawReadChannelsFromFile(string fname);
        public abstract void CPP_SaveText(string fname, string text, bool isAppnedOrNew);
        public abstract string CPP_GetMAC();
    }
}
