namespace BaseEngine
{
    // The engine's id of a graph (the playback of one channel); 0 names the current graph, -1 none.
    public struct GraphID
    {
        private const int CurrentID = 0;
        private const int InvalidID = -1;

        private readonly int _ID;

        public GraphID(int id)
        {
            _ID = id;
        }

        // The number the engine API takes.
        public int UnsafeID { get { return _ID; } }

        public static GraphID Current()
        {
            return new GraphID(CurrentID);
        }

        public static GraphID Invalid()
        {
            return new GraphID(InvalidID);
        }
    }
}
