namespace BaseEngine
{
    // The engine's id of a recording.
    public class RecordProcessID
    {
        private readonly int _ID;

        public RecordProcessID(int id)
        {
            _ID = id;
        }

        public int GetID()
        {
            return _ID;
        }
    }
}
