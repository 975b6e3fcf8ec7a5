using System;
using BaseEngine;

namespace CPC.Engines
{
    // The engines' events that don't belong to a video surface.
    public static class StaticEngineEvents
    {
        // A graph's playback came to its end (a file or a finite stream).
        public static event Action<GraphID> PlaybackFinished;

        public static void DoPlaybackFinished(GraphID graphID)
        {
            PlaybackFinished?.Invoke(graphID);
        }
    }
}
