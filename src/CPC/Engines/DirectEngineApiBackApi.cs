/*
 * Turns the native engine's callbacks into the program's events. Each handler wraps the raw int
 * graph id in a GraphID and passes the payload on to EngineEvents, StaticEngineEvents, Main,
 * Audio, the EPG storage or a graph. The delegate types fix the calling convention and string
 * marshalling that the native side calls with. OnChangePlaybackMode and OnMPOpenUrl share
 * _PlaybackWay, so a mode change must come before its url for the url to open in the matching
 * player. Bitmaps handed in are freed here, and several callbacks are accepted and dropped.
 */
using System;
using System.Runtime.InteropServices;
using BaseEngine;
using BaseEngine.VideoSurface;
using BaseTypes;
using CPC.Engines.ProgEngine;
using EngineWrapper.ProgEngine;

namespace CPC.Engines
{
    // The engine's calls back into the program (registered by DirectEngineAPI through CPAPI_SetBackApi, in this order):
    // each handler hands the engine's event to the part of the program that listens for it.
    public static class DirectEngineApiBackApi
    {
        /// <summary>
        /// Every delegate below uses these, so changing them changes how all callbacks are
        /// unmarshalled.
        /// </summary>
        private const CallingConvention CALL_Convention = CallingConvention.Cdecl;
        private const CharSet API_CharSet = CharSet.Unicode;

        // What the engine asks of the program that created it.
        public static IDirectEngineApiBackApiOwner Owner;

        /// <summary>
        /// Strings come in as UTF-16 pointers (LPWStr) and reach the handler as managed strings.
        /// </summary>
        [UnmanagedFunctionPointer(CALL_Convention, CharSet = API_CharSet)] public delegate void OnAddEpgEventHandler(int graphID, [MarshalAs(UnmanagedType.LPWStr)] string epgEvent);
        [UnmanagedFunctionPointer(CALL_Convention, CharSet = API_CharSet)] public delegate void OnGraphEventHandler(int graphID);
        [UnmanagedFunctionPointer(CALL_Convention, CharSet = API_CharSet)] public delegate void OnAfterScanTransponderHandler(int channelsFound);
        [UnmanagedFunctionPointer(CALL_Convention, CharSet = API_CharSet)] public delegate void OnChangeTunerStateHandler(uint devID, int state);
        [UnmanagedFunctionPointer(CALL_Convention, CharSet = API_CharSet)] public delegate void OnMediaPropertiesHandler(int graphID, [MarshalAs(UnmanagedType.LPWStr)] string properties);
        [UnmanagedFunctionPointer(CALL_Convention, CharSet = API_CharSet)] public delegate void OnNotSupportedChannelHandler(int graphID, [MarshalAs(UnmanagedType.LPWStr)] string reason);
        [UnmanagedFunctionPointer(CALL_Convention, CharSet = API_CharSet)] public delegate void OnTextSubtitlesHandler(int graphID, [MarshalAs(UnmanagedType.LPWStr)] string text);
        /// <summary>
        /// The bitmap is a raw native handle, not marshalled, and the handler must free it.
        /// </summary>
        [UnmanagedFunctionPointer(CALL_Convention, CharSet = API_CharSet)] public delegate void OnBitmapSubtitlesHandler(int graphID, IntPtr bitmap);
        [UnmanagedFunctionPointer(CALL_Convention, CharSet = API_CharSet)] public delegate void OnUpdateDynamicUrlHandler(int graphID, [MarshalAs(UnmanagedType.LPWStr)] string url);
        [UnmanagedFunctionPointer(CALL_Convention, CharSet = API_CharSet)] public delegate void OnUpdateRecordStateHandler(int graphID, int recordID);
        [UnmanagedFunctionPointer(CALL_Convention, CharSet = API_CharSet)] public delegate void OnVideoSizeHandler(int graphID, int width, int height, int ratioX, int ratioY);
        [UnmanagedFunctionPointer(CALL_Convention, CharSet = API_CharSet)] public delegate void UiCallHandler();
        [UnmanagedFunctionPointer(CALL_Convention, CharSet = API_CharSet)] public delegate void OnMPOpenUrlHandler(int graphID, [MarshalAs(UnmanagedType.LPWStr)] string url);
        [UnmanagedFunctionPointer(CALL_Convention, CharSet = API_CharSet)] public delegate void OnChangePlaybackModeHandler(int setChannelID, int playerWay);
        [UnmanagedFunctionPointer(CALL_Convention, CharSet = API_CharSet)] public delegate void OnChannelTextInfoHandler(int graphID, [MarshalAs(UnmanagedType.LPWStr)] string text);
        [UnmanagedFunctionPointer(CALL_Convention, CharSet = API_CharSet)] public delegate void OnPlaybackFinishedHandler(int graphID);
        [UnmanagedFunctionPointer(CALL_Convention, CharSet = API_CharSet)] public delegate void OnOnUiCommandHandler(int cmd, [MarshalAs(UnmanagedType.LPWStr)] string parameters);
        [UnmanagedFunctionPointer(CALL_Convention, CharSet = API_CharSet)] public delegate void OnRemoteControlKeyHandler(int key);
        [UnmanagedFunctionPointer(CALL_Convention, CharSet = API_CharSet)] public delegate void OnMosaicImageHandler(int index, IntPtr bitmap);
        [UnmanagedFunctionPointer(CALL_Convention, CharSet = API_CharSet)] public delegate void OnRequestRecreateOfSurfaceHandler(int graphID);
        /// <summary>
        /// I1 marshals the bool as a single byte, unlike the default four-byte Win32 BOOL.
        /// </summary>
        [UnmanagedFunctionPointer(CALL_Convention, CharSet = API_CharSet)] public delegate void OnOnChangeSpdifOverPcmModeHandler([MarshalAs(UnmanagedType.I1)] bool spdifOverPcm);
        [UnmanagedFunctionPointer(CALL_Convention, CharSet = API_CharSet)] public delegate void OnUiRecordStartStopHandler(int graphID, [MarshalAs(UnmanagedType.I1)] bool start);
        /// <summary>
        /// The byte count is 64-bit, so large recording totals do not wrap.
        /// </summary>
        [UnmanagedFunctionPointer(CALL_Convention, CharSet = API_CharSet)] public delegate void OnUiRecordTrafficHandler(int recordID, long bytes);

        // A graph's playback is inited: its render can be set up.
        public static void OnGraphEvent(int graphID)
        {
            EngineEvents.AsyncRaiseAfterInitPlayback(new GraphID(graphID));
        }

        public static void OnVideoSize(int graphID, int width, int height, int ratioX, int ratioY)
        {
            // The trailing false is passed as notPossibleDoubleResize. Main's VideoSizeChanged
            // handler then stores width, height and ratio in the DVB graph's media properties.
            EngineEvents.RaiseVideoSize(new GraphID(graphID), width, height, new Ratio(ratioX, ratioY), false);
        }

        public static void OnPlaybackFinished(int graphID)
        {
            StaticEngineEvents.DoPlaybackFinished(new GraphID(graphID));
        }

        // The way the engine gave the playback of the channel being set, for the url it hands over next.
        static EPlayerWay _PlaybackWay;

        // The engine plays the channel being set (setChannelID) another way than its own: the graph's UI player is told.
        public static void OnChangePlaybackMode(int setChannelID, int playerWay)
        {
            // The way is stored before the UI player is told, so a following OnMPOpenUrl picks its
            // player from this value.
            _PlaybackWay = (EPlayerWay)playerWay;
            // This always goes to the current graph, whatever setChannelID is. When the graph has
            // no UI player, only the stored way changes.
            Main.Engines.ProgEngine.GetGraph(GraphID.Current()).UIPlayer?.ChangePlaybackMode(setChannelID, _PlaybackWay);
        }

        // The address of a graph's channel for the program's player of that way (LibVLC, else WPF's media player), on the UI thread.
        public static void OnMPOpenUrl(int graphID, string url)
        {
            var p = new PlayParams(CurrentChannelStore.UI_GetCurrent_Channel(new GraphID(graphID)), url);
            // Only LibVlcPlayer maps to LIBVLC; every other way, ProgPlayer included, opens in the
            // media player.
            var way = _PlaybackWay == EPlayerWay.LibVlcPlayer ? EPlaybackEngineType.LIBVLC : EPlaybackEngineType.MS_MediaPlayer;
            // PlayParams are built on the callback thread with the channel known at arrival; only
            // the play itself moves to the UI thread.
            CPC.PlatformDepended.Sync.UIRunAsync(() => Main.PlayUrl(new GraphID(graphID), way, p));
        }

        // The bitmap is the program's to free: it is made the platform's first. It covers the video.
        public static void OnBitmapSubtitles(int graphID, IntPtr bitmap)
        {
            var p = new BitmapSubtitlesParams { NativeBitmap = bitmap, Left = 0, Top = 0, Right = 1, Bottom = 1 };
            try
            {
                // Without framework functions, FrameworkBitmap stays null and listeners get params
                // with no picture.
                p.FrameworkBitmap = UIC.PlatformDepended.API.FrameworkFunctions?.ConvertNativeBitmapToPlatform(p);
            }
            finally
            {
                // The finally frees the native bitmap even if conversion throws. In that case the
                // exception propagates and no subtitle event is raised.
                DirectEngineAPI.FreeBitmap(bitmap);
            }
            // The handle is cleared so no listener can touch the freed bitmap.
            p.NativeBitmap = IntPtr.Zero;
            StaticEngineEvents.DoBitmapSubtitles(new GraphID(graphID), p);
        }

        public static void OnMosaicImage(int index, IntPtr bitmap)
        {
            // Mosaic images are not shown; the bitmap is freed only to release native memory.
            DirectEngineAPI.FreeBitmap(bitmap);
        }

        public static void OnTextSubtitles(int graphID, string text)
        {
            StaticEngineEvents.DoTextSubtitles(new GraphID(graphID), text);
        }

        public static void OnRequestRecreateOfSurface(int graphID)
        {
            Main.OnRequestRecreateOfSurface(new GraphID(graphID));
        }

        public static void OnMediaProperties(int graphID, string properties)
        {
            // Properties for a graph that no engine has are dropped.
            Main.GetGraph(new GraphID(graphID))?.OnMediaProperties(properties);
        }

        // An EPG event of the channel playing on the graph, "name=value" pairs separated by ';' or lines (as the media
        // properties): start (UTC seconds), duration (seconds), name, description. Without a start it is let go.
        public static void OnAddEpgEvent(int graphID, string epgEvent)
        {
            // The channel is looked up on arrival. For the current graph or an unknown id, this is
            // the last channel set.
            Channel ch = CurrentChannelStore.UI_GetCurrent_Channel(new GraphID(graphID));
            var ev = new EPG.Data.EpgEvent();
            string name = "", description = "";
            bool start = false;
            int duration = 0;
            // Unlisted keys are ignored, and a repeated key keeps its last value.
            foreach (var pair in Graph.NameValuePairs(epgEvent))
            {
                string value = pair.Value;
                switch (pair.Key)
                {
                    // start is true only when the value parses, so a later malformed "start"
                    // clears an earlier good one.
                    case "start": start = int.TryParse(value, out ev.UtcTimeSec); break;
                    // A missing or malformed duration stays 0, making the event end when it
                    // starts.
                    case "duration": int.TryParse(value, out duration); break;
                    case "name": name = value; break;
                    case "description": description = value; break;
                }
            }
            if (!start || ch == null)
                return;
            // For example, "start=1000;duration=600" gives UtcEndTimeSec 1600.
            ev.UtcEndTimeSec = ev.UtcTimeSec + duration;
            ev.Texts[""] = new EPG.EpgEventText(name, description);
            // FindOrAdd creates the channel's EPG entry on the channel's first event.
            EPG.EpgInstance.MainStorage.FindOrAdd(ch).Events.AddOrReplace(ev);
        }

        public static void OnUpdateRecordState(int graphID, int recordID)
        {
            Graph g = Main.GetGraph(new GraphID(graphID));
            // A recordID of 0 or below clears _RecordID. The state change is raised even when the
            // graph is unknown.
            if (g != null)
                g._RecordID = recordID > 0 ? new RecordProcessID(recordID) : null;
            StaticEngineEvents.DoRecordStateChanged(new GraphID(graphID));
        }

        public static void OnUiRecordStartStop(int graphID, bool start)
        {
            Graph g = Main.GetGraph(new GraphID(graphID));
            // A start only raises the event; the record id itself comes from OnUpdateRecordState.
            if (g != null && !start)
                g._RecordID = null;
            StaticEngineEvents.DoRecordStateChanged(new GraphID(graphID));
        }

        public static void OnUiRecordTraffic(int recordID, long bytes)
        {
            // Traffic is keyed by the recording, not by a graph.
            StaticEngineEvents.DoRecordTraffic(new RecordProcessID(recordID), bytes);
        }

        public static void OnNotSupportedChannel(int graphID, string reason)
        {
            // graphID is ignored, so the error goes to the global GraphStatus whichever graph
            // failed.
            GraphStatus.SetError(new TextErrorMsg(reason));
        }

        public static void OnOnChangeSpdifOverPcmMode(bool spdifOverPcm)
        {
            // Audio only stores the mode and raises VolumeManualChanging with User; no volume is
            // applied.
            Audio._m.OnChangeSpdifOverPcmMode(spdifOverPcm);
        }

        // The listeners of these (scanner, tuner state, UI commands, remote keys, ...) are not in the program:
        // the events are let go.
        public static void OnAfterScanTransponder(int channelsFound) { }
        public static void OnChangeTunerState(uint devID, int state) { }
        /// <summary>
        /// A changed url is not passed to the playing player.
        /// </summary>
        public static void OnUpdateDynamicUrl(int graphID, string url) { }
        public static void UiCall() { }
        public static void OnChannelTextInfo(int graphID, string text) { }
        public static void OnOnUiCommand(int cmd, string parameters) { }
        public static void OnRemoteControlKey(int key) { }
    }
}
