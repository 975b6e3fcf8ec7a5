/*
 * One class serves both the audio and the subtitles buttons, with _bAudio choosing the image, the
 * rule and the track list.
 */
using System.Collections.Generic;
using System.Linq;
using BaseEngine;
using CPC.Engines;
using CPC.Loc;
using static UIC.PlatformDepended.API;

namespace UIC.OSD.ChannelInfo.Indicators
{
    // The audio-track (or subtitles) indicator: shown when the playback offers a choice;
    // a tap lists the tracks and switches to the chosen one.
    public class IndicatorTracks : IndicatorBase
    {
        readonly bool _bAudio;

        public IndicatorTracks(object parent, IIndicatorButtonFactory f, bool audio) : base(parent, f)
        {
            _bAudio = audio;
        }

        public override string GetResourceID()
        {
            return _bAudio ? "toolbar_audio" : "toolbar_subtitles";
        }

        protected override bool IsItRequiredToShow(UpdateVisibleParams p)
        {
            // One audio track offers no choice, so audio needs two or more.
            // UICChannelInfoModel.UpdateIndicators counts subtitles only as 1 or 0.
            return _bAudio ? p.AudioTracksCount > 1 : p.SubtitlesTracksCount > 0;
        }

        public override void OnClick()
        {
            Graph graph = Main.GetCurrentGraph();
            if (graph == null)
                return;
            int current;
            // current is the index of the track in use; the dialog shows it preselected.
            List<StreamItem> tracks = graph.GetTracks(_bAudio, out current);
            if (tracks == null || tracks.Count == 0)
                return;
            List<string> names = tracks.Select(t => t.Name).ToList();
            PlatformDialogs.ShowCustomListDlg(names, current, g.GetString(_bAudio ? "Audio" : "Subtitles"), i =>
            {
                // The tracks list is the one taken at tap time, and an index outside it changes
                // nothing.
                if (i >= 0 && i < tracks.Count)
                    graph.SetTrack(tracks[i]);
            });
        }
    }
}
