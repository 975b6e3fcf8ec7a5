/*
 * Stand-in for the vendor's native DVB engine (library ProgDvbEngine), which can't be had here.
 * It exports the CPAPI_* entry points that EngineWrapper.ProgEngine.DirectEngineAPI imports, with
 * their C signatures (UTF-16 strings, 1-byte bools where marshalled as I1, 4-byte BOOLs elsewhere,
 * returned strings to be freed by CPAPI_FreeString), and keeps only the state that lets the C# side
 * run: the callbacks given by CPAPI_SetBackApi, started/stopped, the graphs with the channel each was
 * given and its pause state, the display size, the file and id of the recording started last; it reads a channel file as plain text. After a channel is set it calls
 * the graph event and video size callbacks; a channel of another way than its own goes to the program's player (OnChangePlaybackMode, OnMPOpenUrl).
 * It decodes nothing: the other entry points answer "nothing there" (0, false or NULL).
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define EXPORT __attribute__((visibility("default")))
#define MAX_GRAPHS 16
#define CHANNEL_CHANGED 65536
/* It decodes nothing, so it reports a PAL SD frame, 4:3. */
#define VIDEO_WIDTH 720
#define VIDEO_HEIGHT 576

typedef uint16_t wchar16;
typedef void (*GraphEventCb)(int graphID);
typedef void (*VideoSizeCb)(int graphID, int width, int height, int ratioX, int ratioY);

/* The callbacks in CPAPI_SetBackApi's order; index 1 is the graph event, 10 the video size. */
#define CALLBACKS 23
static void *g_Callbacks[CALLBACKS];
static int g_Started;

typedef struct { int used; wchar16 *channel; int paused; } Graph;
static Graph g_Graphs[MAX_GRAPHS + 1]; /* graph ids 1..MAX_GRAPHS; 0 means the current graph */
static int g_Current;

static size_t u16len(const wchar16 *s) { size_t n = 0; while (s && s[n]) n++; return n; }

static wchar16 *u16dup(const wchar16 *s)
{
    size_t n = u16len(s);
    wchar16 *r = malloc((n + 1) * sizeof(wchar16));
    if (s) memcpy(r, s, n * sizeof(wchar16));
    r[n] = 0;
    return r;
}

static wchar16 *u16from(const char *s)
{
    size_t n = strlen(s), i;
    wchar16 *r = malloc((n + 1) * sizeof(wchar16));
    for (i = 0; i <= n; i++) r[i] = (unsigned char)s[i];
    return r;
}

static int u16eq(const wchar16 *a, const wchar16 *b)
{
    size_t n = u16len(a);
    return b && n == u16len(b) && memcmp(a, b, n * sizeof(wchar16)) == 0;
}

/* The graph a call names (0: the current graph), or 0 when it names none. */
static int graph_id(int id)
{
    if (id == 0) id = g_Current;
    return id > 0 && id <= MAX_GRAPHS && g_Graphs[id].used ? id : 0;
}

static Graph *find(int id)
{
    id = graph_id(id);
    return id ? &g_Graphs[id] : NULL;
}

static void drop(int id)
{
    free(g_Graphs[id].channel);
    memset(&g_Graphs[id], 0, sizeof(Graph));
    if (g_Current == id) g_Current = 0;
}

/* The way of the channel being set (EPlayerWay); not its own (ProgPlayer, 0): the program's player plays its address. */
static int g_Way;
typedef void (*PlaybackModeCb)(int setChannelID, int playerWay);
typedef void (*OpenUrlCb)(int graphID, const wchar16 *url);

/* Sets the channel of a graph (a new one when the id names none) and calls what an engine calls then. */
static int set_channel(int graphID, const wchar16 *channel)
{
    int id, changed;
    if (!g_Started) return -1;
    id = graph_id(graphID);
    if (!id) for (id = 1; id <= MAX_GRAPHS && g_Graphs[id].used; id++) ;
    if (id > MAX_GRAPHS) return -1;
    changed = !u16eq(channel, g_Graphs[id].channel);
    free(g_Graphs[id].channel);
    g_Graphs[id].used = 1;
    g_Graphs[id].channel = u16dup(channel);
    g_Graphs[id].paused = 0;
    g_Current = id;
    if (g_Way > 0) return changed ? id + CHANNEL_CHANGED : id; /* the program's player plays it: no DVB playback */
    if (g_Callbacks[1]) ((GraphEventCb)g_Callbacks[1])(id);
    if (g_Callbacks[10]) ((VideoSizeCb)g_Callbacks[10])(id, VIDEO_WIDTH, VIDEO_HEIGHT, 4, 3);
    return changed ? id + CHANNEL_CHANGED : id;
}

EXPORT void CPAPI_FreeString(wchar16 *str) { free(str); }
EXPORT void CPAPI_FreeBitmap(void *bmp) { free(bmp); }
EXPORT void CPAPI_EnableLog(const wchar16 *logPath, int loglevel) { }

EXPORT uint8_t CPAPI_Preinit(int32_t bNoGraphMode, const wchar16 *configPath, int32_t bRestartApplication, int32_t bEnableCrashReport,
    int customMode, const wchar16 *customParams, int androidSdkAPI, int32_t asyncThreadMode) { return 1; }

EXPORT void CPAPI_SetBackApi(void *c0, void *c1, void *c2, void *c3, void *c4, void *c5, void *c6, void *c7, void *c8, void *c9,
    void *c10, void *c11, void *c12, void *c13, void *c14, void *c15, void *c16, void *c17, void *c18, void *c19, void *c20, void *c21, void *c22)
{
    void *c[CALLBACKS] = { c0, c1, c2, c3, c4, c5, c6, c7, c8, c9, c10, c11, c12, c13, c14, c15, c16, c17, c18, c19, c20, c21, c22 };
    memcpy(g_Callbacks, c, sizeof(g_Callbacks));
}

EXPORT uint8_t CPAPI_UnregistrationBackApi(void) { memset(g_Callbacks, 0, sizeof(g_Callbacks)); return 1; }
EXPORT uint8_t CPAPI_Start(void *win32WndOrNull, int32_t notBeforeSetChannel) { g_Started = 1; return 1; }

EXPORT void CPAPI_Stop(void)
{
    int id;
    for (id = 1; id <= MAX_GRAPHS; id++) drop(id);
    g_Started = 0;
}

EXPORT wchar16 *CPAPI_AboutEngine(void) { return u16from("ProgDvbEngine stand-in: no tuners, no decoding"); }
EXPORT void CPAPI_UiCommandResult(int cmd, const wchar16 *res, int lenght) { }
EXPORT void CPAPI_OnAppState(int appstate) { }

EXPORT int CPAPI_SetChannel(int graphID, const wchar16 *chParams, const wchar16 *provParams, const wchar16 *extFields,
    int64_t utcStartTime, int setmode, int forcePlaybackMode, int IDOfSetChannelOperation)
{
    const wchar16 *url = chParams, *p;
    int res;
    g_Way = forcePlaybackMode;
    res = set_channel(graphID, chParams);
    g_Way = 0;
    if (forcePlaybackMode <= 0 || res < 0) return res;
    /* the program is told the way (callback 13), then given the address (12): a channel file line's last field */
    for (p = chParams; p && *p; p++) if (*p == '\t') url = p + 1;
    if (g_Callbacks[13]) ((PlaybackModeCb)g_Callbacks[13])(IDOfSetChannelOperation, forcePlaybackMode);
    if (g_Callbacks[12]) ((OpenUrlCb)g_Callbacks[12])(res % CHANNEL_CHANGED, url);
    return res;
}

EXPORT uint8_t CPAPI_PlaybackFile(const wchar16 *fname, int32_t isTest, int startPositionSeconds)
{
    return fname && set_channel(0, fname) >= 0;
}

EXPORT wchar16 *CPAPI_Graph_GetChannel(int graphID)
{
    Graph *g = find(graphID);
    return g ? u16dup(g->channel) : NULL;
}

EXPORT void CPAPI_StopChannel(int graphID)
{
    int id = graph_id(graphID);
    if (id) drop(id);
}

EXPORT uint8_t CPAPI_Graph_Pause(int graphID)
{
    Graph *g = find(graphID);
    if (!g) return 0;
    g->paused = !g->paused;
    return 1;
}

EXPORT uint8_t CPAPI_Graph_IsPaused(int graphID) { Graph *g = find(graphID); return g && g->paused; }

EXPORT uint8_t CPAPI_Graph_Select(int graphID)
{
    int id = graph_id(graphID);
    if (!id) return 0;
    g_Current = id;
    return 1;
}

EXPORT uint8_t CPAPI_Graph_Close(int graphID)
{
    int id = graph_id(graphID);
    if (!id) return 0;
    drop(id);
    return 1;
}

/* The stand-in's own entry point: hands an EPG event of a graph's stream (the text the test gives, "name=value;" pairs)
 * to the program as the engine does when it reads the stream's EPG (callback 0). */
typedef void (*AddEpgEventCb)(int graphID, const wchar16 *epgEvent);
EXPORT void StandIn_AddEpgEvent(int graphID, const wchar16 *text)
{
    if (g_Callbacks[0] && graph_id(graphID)) ((AddEpgEventCb)g_Callbacks[0])(graph_id(graphID), text);
}

/* The equalizer's bands are taken; there is no sound to shape. */
EXPORT uint8_t CPAPI_ApEqualizerSetBands(int master, int b0, int b1, int b2, int b3, int b4, int b5, int b6, int b7, int b8, int b9)
{
    return 1;
}

/* A channel file is plain text (UTF-8) here: it is handed back whole, as UTF-16. */
EXPORT wchar16 *CPAPI_ReadChannelsFromFile(const wchar16 *fname)
{
    size_t n = u16len(fname), i, len = 0;
    char *path = malloc(n * 3 + 1), *p = path;
    unsigned char *text;
    wchar16 *r;
    FILE *f;
    long size;
    for (i = 0; i < n; i++) {
        unsigned c = fname[i];
        if (c < 0x80) *p++ = (char)c;
        else if (c < 0x800) { *p++ = (char)(0xC0 | c >> 6); *p++ = (char)(0x80 | (c & 0x3F)); }
        else { *p++ = (char)(0xE0 | c >> 12); *p++ = (char)(0x80 | (c >> 6 & 0x3F)); *p++ = (char)(0x80 | (c & 0x3F)); }
    }
    *p = 0;
    f = fopen(path, "rb");
    free(path);
    if (!f) return NULL;
    fseek(f, 0, SEEK_END);
    size = ftell(f);
    fseek(f, 0, SEEK_SET);
    text = malloc(size + 1);
    size = (long)fread(text, 1, size, f);
    fclose(f);
    r = malloc((size + 1) * sizeof(wchar16));
    for (i = 0; i < (size_t)size; ) {
        unsigned c = text[i++];
        size_t more = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0, k;
        if (i + more > (size_t)size) more = 0;
        if (more) c &= 0x3F >> more;
        for (k = 0; k < more; k++) c = c << 6 | (text[i++] & 0x3F);
        if (c >= 0x10000) { c -= 0x10000; r[len++] = (wchar16)(0xD800 | c >> 10); r[len++] = (wchar16)(0xDC00 | (c & 0x3FF)); }
        else r[len++] = (wchar16)c;
    }
    r[len] = 0;
    free(text);
    return r;
}

/* Entry points whose state the stand-in doesn't keep: nothing there. */
EXPORT wchar16 *CPAPI_Graph_CreateScreenShot(int graphID, const wchar16 *fname) { return NULL; }
EXPORT void *CPAPI_Graph_GetTimeshiftIcon(int graphID, int64_t utcTime) { return NULL; }
EXPORT uint8_t CPAPI_Graph_SetECMPid(int graphID, int pid) { return 0; }
EXPORT void CPAPI_Graph_UpdatePmtAgain(int graphID) { }
EXPORT uint8_t CPAPI_SetSyncRecordMode(int32_t en) { return 0; }
EXPORT int CPAPI_SetTransponder(const wchar16 *trInfo, const wchar16 *provParams, const wchar16 *EpgChannel) { return 0; }
EXPORT uint8_t CPAPI_SetSubtitles(int32_t en, int pid, int32_t isTeletext) { return 0; }
EXPORT uint8_t CPAPI_SetAudioPid(int graphID, int type, int pid) { return 0; }
EXPORT wchar16 *CPAPI_Graph_GetSubChannels(int graphID) { return NULL; }
EXPORT wchar16 *CPAPI_DebugGetMemoryReport(void) { return NULL; }
EXPORT int CPAPI_GetEngineCodecsCaps(void) { return 0; }
EXPORT uint8_t CPAPI_Graph_TimeShift_ChangePosition(int graphid, int seconds, int32_t isOffset, int generation) { return 0; }
EXPORT void *CPAPI_Graph_SetSurfaceOrParentWnd(int graphID, void *surface, void *osDepended) { return NULL; }
EXPORT void CPAPI_Graph_Video_MoveWindow(int graphID, int x, int y, int w, int h, int32_t needToForeground) { }
/* The display size the program gave last (read back by StandIn_GetDisplaySize, the stand-in's own entry point). */
static int g_DisplaySize[2];
EXPORT void CPAPI_SetDisplaySize(int w, int h) { g_DisplaySize[0] = w; g_DisplaySize[1] = h; }
EXPORT void StandIn_GetDisplaySize(int *wh) { wh[0] = g_DisplaySize[0]; wh[1] = g_DisplaySize[1]; }
EXPORT void CPAPI_MediaPlayerPlusPlayState(int bufferingOrMinusForPlay) { }
/* The file of the recording started last and its id (counting up from 1, reported by the record state callback); its state gives the file back. */
static wchar16 *g_RecordFile;
static int g_RecordID;
typedef void (*RecordStateCb)(int graphID, int recordID);
EXPORT wchar16 *CPAPI_ThRecordStart(int graphID, const wchar16 *filename, int32_t isManual, int durationSecondsOrMinus, int finishAction, int32_t useUiReceiver)
{
    char id[16];
    if (!find(graphID)) return NULL;
    free(g_RecordFile);
    g_RecordFile = u16dup(filename);
    snprintf(id, sizeof(id), "%d", ++g_RecordID);
    if (g_Callbacks[9]) ((RecordStateCb)g_Callbacks[9])(graph_id(graphID), g_RecordID);
    return u16from(id);
}
EXPORT void CPAPI_ThRecordStop(int graphID, int recordID)
{
    free(g_RecordFile);
    g_RecordFile = NULL;
    if (g_Callbacks[9] && find(graphID)) ((RecordStateCb)g_Callbacks[9])(graph_id(graphID), 0);
}
EXPORT wchar16 *CPAPI_GetRecordPossibility(int graphID) { return NULL; }
EXPORT wchar16 *CPAPI_GetModulesList(int listType) { return NULL; }
EXPORT uint8_t CPAPI_EnableModules(int listType, const wchar16 *devices) { return 0; }
EXPORT uint8_t CPAPI_ShowModuleDialog(void *wndOr0, int listtype, const wchar16 *devIDs, int graphID) { return 0; }
EXPORT wchar16 *CPAPI_Device_GetMisInfo(int64_t devID) { return NULL; }
EXPORT uint8_t CPAPI_Device_StaticCheckAttributes(uint32_t devID, int attr) { return 0; }
EXPORT uint8_t CPAPI_Device_Diseq_DoCommand(uint32_t devID, int cmd, int param) { return 0; }
EXPORT uint8_t CPAPI_Device_PlaytimeParser_PatParserScanNewChannels(uint32_t devID, const wchar16 *list) { return 0; }
EXPORT void *CPAPI_SendWmMessage(int msg, void *wParam, void *lParam) { return NULL; }
EXPORT void CPAPI_UIThreadCall(void) { }
EXPORT void CPAPI_SetVolume(int v) { }
EXPORT wchar16 *CPAPI_ThMediaProperties(int graphID) { return NULL; }
EXPORT void CPAPI_ApSetSettings(int32_t enabled, int32_t equalizerEnabled, int agcPeriudMS, int32_t agcFirstPeriud) { }
EXPORT int CPAPI_ApIsPressent(void) { return 0; }
EXPORT uint8_t CPAPI_ApSpecterEnable(int32_t en) { return 0; }
EXPORT wchar16 *CPAPI_ApSpecterGetValues(int count, int max) { return NULL; }
EXPORT wchar16 *CPAPI_GetRecordState(int graphID, int recordID)
{
    wchar16 *head, *r;
    size_t n, m;
    if (!g_RecordFile || recordID != g_RecordID) return NULL;
    head = u16from("m_FileName=");
    n = u16len(head);
    m = u16len(g_RecordFile);
    r = malloc((n + m + 1) * sizeof(wchar16));
    memcpy(r, head, n * sizeof(wchar16));
    memcpy(r + n, g_RecordFile, (m + 1) * sizeof(wchar16));
    free(head);
    return r;
}
EXPORT uint8_t CPAPI_Record_SetClipParameters(int recordID, const wchar16 *fname, int64_t endTime, int finishAction) { return 0; }
EXPORT wchar16 *CPAPI_ThGetAllState(void) { return NULL; }
EXPORT uint8_t CPAPI_GetAllState2(void *info) { return 0; }
EXPORT uint8_t CPAPI_GetTimeShiftState(void *info) { return 0; }
EXPORT uint8_t CPAPI_GetErrorMessageText(void *info) { return 0; }
EXPORT wchar16 *CPAPI_ThGetState(uint32_t graphID, int statemode) { return NULL; }
EXPORT void CPAPI_SetNetworkConnectionStatusFromUI(uint32_t devID, int state) { }
EXPORT int32_t CPAPI_SetSettings(const wchar16 *rec, const wchar16 *av, const wchar16 *dvb, const wchar16 *ts, const wchar16 *other, const wchar16 *lng) { return 0; }
EXPORT void CPAPI_SetCodecs(int posibility, const wchar16 *codecs, int32_t bRemuxForOpenMAX, int32_t bSavePictureFromPreviousChannel) { }
EXPORT wchar16 *CPAPI_EnumCodecs(const wchar16 *type) { return NULL; }
EXPORT int CPAPI_Video_GetRenderSupportedCaps(const wchar16 *renderIDor0) { return 0; }
EXPORT uint8_t CPAPI_ShowCodecProperties(void *wndOrNull, uint8_t graph, const wchar16 *caption, const wchar16 *id) { return 0; }
EXPORT void CPAPI_Video_SetParam(int graphID, int paramID, int value) { }
EXPORT int CPAPI_Video_GetParam(int graphID, int paramID) { return 0; }
EXPORT wchar16 *CPAPI_GraphsGetList(void) { return NULL; }
EXPORT void CPAPI_Graph_SetObject(int graphid, int objecttype, void *v) { }
EXPORT void *CPAPI_Graph_GetObject(int graphid, int objecttype) { return NULL; }
EXPORT uint8_t CPAPI_ScannerCreate(const wchar16 *providerParams, int SearchMode) { return 0; }
EXPORT void CPAPI_ScannerDestroy(void) { }
EXPORT uint8_t CPAPI_ScannerScanTransponder(const wchar16 *url, const wchar16 *chName, const wchar16 *groupName, int freq, int symbolrate,
    uint8_t isVertPol, int64_t dvbpack, int64_t s2pack) { return 0; }
EXPORT char *CPAPI_ScannerGetChannels(int fromIndex) { return NULL; }
EXPORT char *CPAPI_ScannerGetDeliverySystemInfo(void) { return NULL; }
EXPORT uint8_t CPAPI_ScannerAbort(void) { return 0; }
EXPORT wchar16 *CPAPI_UpdateChannel(const wchar16 *oldChannel) { return NULL; }
EXPORT uint8_t CPAPI_Scanner_BlindStep(const wchar16 *prov, const wchar16 *step) { return 0; }
EXPORT uint8_t CPAPI_TeletextSetSettings(int32_t enableParser, int codepage) { return 0; }
EXPORT wchar16 *CPAPI_TeletextGetPage(int page, int subpage) { return NULL; }
EXPORT wchar16 *CPAPI_TeletextGetPagesAccessMask(void) { return NULL; }
EXPORT wchar16 *CPAPI_TeletextGetSubPagesAccessMask(int pagenum) { return NULL; }
EXPORT wchar16 *CPAPI_TeletextGetState(int64_t numberofupdate) { return NULL; }
EXPORT uint8_t CPAPI_CIMenuCommand(int cmd, int slot, int answer_imenu, const wchar16 *answer_string) { return 0; }
EXPORT uint8_t CPAPI_MosaicRequest(int width, int height, int ChannelsCount, const wchar16 *channels) { return 0; }
EXPORT wchar16 *CPAPI_Dialogs_Get(int dialogID, uint32_t devID) { return NULL; }
EXPORT int CPAPI_Dialogs_Set(int dialogID, uint32_t devID, const wchar16 *data) { return 0; }
