using System;
using System.Threading.Tasks;
using BaseTypes;

namespace BaseEngine.VideoSurface
{
    // The engines' events about the video: a graph's playback is inited (its render can be set up), the video's size is known.
    public static class EngineEvents
    {
        public static event Action<GraphID> InitRender;
        public static event Action<GraphID, int, int, Ratio, bool> VideoSizeChanged;

        // Raised on a worker thread: the listeners pass their work to the UI themselves.
        public static void AsyncRaiseAfterInitPlayback(GraphID graphID)
        {
            Task.Run(() => InitRender?.Invoke(graphID));
        }

        public static void RaiseVideoSize(GraphID graphID, int width, int height, Ratio ratio, bool notPossibleDoubleResize)
        {
            VideoSizeChanged?.Invoke(graphID, width, height, ratio, notPossibleDoubleResize);
        }
    }
}
