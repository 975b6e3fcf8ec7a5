using System;
using BaseEngine;

namespace CPC.Engines
{
    // The engines' events that don't belong to a video surface.
    public static class StaticEngineEvents
    {
        // A graph's playback came to its end (a file or a finite stream).
        public static event Action<GraphID> PlaybackFinished;

        // A graph's subtitles: a text (empty clears them), or a bitmap.
        public static event Action<GraphID, string> TextSubtitles;
        public static event Action<GraphID, BitmapSubtitlesParams> BitmapSubtitles;

        // A graph's recording started, stopped or changed state (Graph.IsAnyRecordingInGraph tells which).
        public static event Action<GraphID> RecordStateChanged;

        // The bytes a recording has written.
        public static event Action<RecordProcessID, long> RecordTraffic;

        public static void DoPlaybackFinished(GraphID graphID)
        {
            PlaybackFinished?.Invoke(graphID);
        }

        public static void DoTextSubtitles(GraphID graphID, string text)
        {
            TextSubtitles?.Invoke(graphID, text);
        }

        public static void DoBitmapSubtitles(GraphID graphID, BitmapSubtitlesParams p)
        {
            BitmapSubtitles?.Invoke(graphID, p);
        }

        public static void DoRecordStateChanged(GraphID graphID)
        {
            RecordStateChanged?.Invoke(graphID);
        }

        public static void DoRecordTraffic(RecordProcessID id, long bytes)
        {
            RecordTraffic?.Invoke(id, bytes);
        }
    }
}
