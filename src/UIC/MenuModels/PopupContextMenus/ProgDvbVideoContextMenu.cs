using System;
using System.Collections.Generic;
using System.IO;
using BaseEngine;
using BaseTypes;
using CPC.Engines;
using CPC.Engines.ProgEngine;
using CPC.Loc;
using UIC.Actions;
using UIC.Actions.Items;
using UIC.AppWindows;

namespace UIC.MenuModels.PopupContextMenus
{
    // The context menu of a video panel (MeldaTraVideoContextMenu is this class): for the main video its audio
    // tracks, subtitles, zoom, aspect ratio, mute and record; for a PiP panel (a graph other than the current
    // one) making it the main video, record and stop.
    public static class ProgDvbVideoContextMenu
    {
        public static UicMenuItemList CreateMain(AppWindow wnd, GraphID graphID)
        {
            var items = new UicMenuItemList();
            Graph graph = Main.GetGraph(graphID);
            if (graph != null)
            {
                items.Add(CreateTracksItem(graph, true));
                items.Add(CreateTracksItem(graph, false));
            }
            items.Add(new UicMenuItem(g.GetString("Zoom")) { OpeningEvent = CreateZoomItems });
            if (Main.g_IVideoWindow != null)
                items.Add(new UicMenuItem(g.GetString("Aspect ratio")) { OpeningEvent = CreateRatioItems });
            items.Add(new UicMenuItem(g.GetString("Mute"), i => ActionsManager._m.Execute(EAction.osd_toggle_mute))
            {
                IsCheckable = true,
                Checked = Audio._m.bMute,
            });
            if (graph != null)
                items.Add(CreateRecordItem(graph, CurrentChannelStore.UI_GetCurrent_Channel(graphID)));
            return items;
        }

        public static UicMenuItemList CreatePip(AppWindow wnd, GraphID graphID)
        {
            var items = new UicMenuItemList();
            Graph graph = Main.GetGraph(graphID);
            if (graph == null)
                return items;
            items.Add(new UicMenuItem(g.GetString("Main video"), i => graph.Select()));
            items.Add(CreateRecordItem(graph, CurrentChannelStore.UI_GetCurrent_Channel(graphID)));
            items.Add(new UicMenuItem(g.GetString("Stop"), i => IEnginePlatformApi.g_EnginePlatformApi?.EnAPI_StopChannel(graph.ID)));
            return items;
        }

        // The audio tracks (or subtitles) of the graph, as a sub-menu made when it opens: the current one checked,
        // a click switches to it.
        static UicMenuItem CreateTracksItem(Graph graph, bool audio)
        {
            return new UicMenuItem(g.GetString(audio ? "Audio" : "Subtitles"))
            {
                OpeningEvent = () =>
                {
                    var list = new UicMenuItemList();
                    int current;
                    List<StreamItem> tracks = graph.GetTracks(audio, out current);
                    if (tracks == null)
                        return list;
                    for (int n = 0; n < tracks.Count; n++)
                    {
                        StreamItem track = tracks[n];
                        list.Add(new UicMenuItem(track.Name, i => graph.SetTrack(track)) { IsCheckable = true, Checked = n == current });
                    }
                    return list;
                }
            };
        }

        // Zoom in and out (with the zoom OSD) and back to 100%.
        static UicMenuItemList CreateZoomItems()
        {
            return new UicMenuItemList()
            {
                new UicMenuItem(g.GetString("Zoom in"), i => ActionsManager._m.Execute(EAction.osd_up3)),
                new UicMenuItem(g.GetString("Zoom out"), i => ActionsManager._m.Execute(EAction.osd_down3)),
                new UicMenuItem("100%", i => ZoomIn.SetZoom(100)) { IsCheckable = true, Checked = ZoomIn.GetZoom() == 100 },
            };
        }

        // The aspect ratios the main video window can be set to; the one it has checked.
        static UicMenuItemList CreateRatioItems()
        {
            var list = new UicMenuItemList();
            IVideoWindow w = Main.g_IVideoWindow;
            if (w == null)
                return list;
            Ratio cur = w.IVideoWindow_GetRatio();
            foreach (Ratio r in new[] { new Ratio(4, 3), new Ratio(16, 9) })
            {
                list.Add(new UicMenuItem(r.X + ":" + r.Y, i => w.IVideoWindow_SetRatioManual(r))
                {
                    IsCheckable = true,
                    Checked = cur != null && cur.X == r.X && cur.Y == r.Y,
                });
            }
            return list;
        }

        // Record of the graph: stops the recording running in it, else starts one (of the channel playing there)
        // into the record folder. The engine reports the recording's id to the graph.
        internal static UicMenuItem CreateRecordItem(Graph graph, Channel channel)
        {
            RecordProcessID rec = graph.IsAnyRecordingInGraph();
            if (rec != null)
            {
                return new UicMenuItem(g.GetString("Stop recording"), i => IEnginePlatformApi.g_EnginePlatformApi?.EnAPI_Record_ThStop(graph.ID, rec.GetID()))
                {
                    MenuLogos = UicMenuItem.EMenuLogos.record,
                };
            }
            return new UicMenuItem(g.GetString("Record"), i => StartRecord(graph, channel))
            {
                MenuLogos = UicMenuItem.EMenuLogos.record,
                bEnabled = channel != null && CPC.PlatformDepended.FileSystem != null,
            };
        }

        // A manual recording without end: <record folder>/<channel>_<local time>.ts.
        static void StartRecord(Graph graph, Channel channel)
        {
            var api = IEnginePlatformApi.g_EnginePlatformApi;
            if (api == null || channel == null)
                return;
            string name = channel.m_Caption ?? "";
            foreach (char c in Path.GetInvalidFileNameChars())
                name = name.Replace(c, '_');
            string fname = Path.Combine(CPC.PlatformDepended.FileSystem.GetRecordDirectoryAndAsk(), name + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".ts");
            api.EnAPI_Record_ThStart(graph.ID, fname, true, -1, 0, false);
        }
    }
}
