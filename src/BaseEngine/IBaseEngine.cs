namespace BaseEngine
{
    // A playback engine (the DVB engine or a system player): its graphs, its video window, its end.
    public interface IBaseEngine
    {
        // The graph the engine plays on (the system players: the media player graph).
        GraphID Engine_GraphID { get; }

        Graph Engine_GetGraphOrCurrent(GraphID id);

        // Hands the engine the window its graph's video goes to; null takes it back.
        void Engine_SetVideoWindowController(GraphID id, IVideoWindowController ctl);

        // Pauses the graph's playback, or resumes it when paused; true when done.
        bool Engine_Pause(GraphID id);

        void Engine_Stop();
    }
}
