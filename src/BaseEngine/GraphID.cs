namespace BaseEngine
{
    // The engine's id of a graph (the playback of one channel); 0 names the current graph, -1 none,
    // and one more id names the system players' graph (LibVLC, the media player), which the DVB engine never gives.
    public struct GraphID
    {
        private const int CurrentID = 0;
        private const int InvalidID = -1;
        private const int MediaPlayerID = -2;

        private readonly int _ID;

        public GraphID(int id)
        {
            _ID = id;
        }

        // The number the engine API takes.
        public int UnsafeID { get { return _ID; } }

        public bool IsCurrent { get { return _ID == CurrentID; } }
        public bool IsInvalid { get { return _ID == InvalidID; } }
        public bool IsMediaPlayer { get { return _ID == MediaPlayerID; } }

        public static GraphID Current()
        {
            return new GraphID(CurrentID);
        }

        public static GraphID Invalid()
        {
            return new GraphID(InvalidID);
        }

        public static GraphID MediaPlayerGraphID()
        {
            return new GraphID(MediaPlayerID);
        }

        public int CompareTo(GraphID other)
        {
            return _ID.CompareTo(other._ID);
        }
    }
}
