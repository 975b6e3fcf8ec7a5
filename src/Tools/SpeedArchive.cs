using System.Collections.Generic;

namespace Tools
{
    // The last traffic speeds of the playback, for the traffic graph; a speed below 0 marks an error at that moment (its size is the speed).
    public static class SpeedArchive
    {
        public const int Capacity = 60;

        private static readonly Queue<int> _Speeds = new Queue<int>();
        private static readonly object _Lock = new object();

        public static void AddSpeed(int speed)
        {
            lock (_Lock)
            {
                if (_Speeds.Count == Capacity)
                    _Speeds.Dequeue();
                _Speeds.Enqueue(speed);
            }
        }

        // The speeds kept, oldest first (null when none); count: the graph's number of places (Capacity).
        public static int[] GetSpeedArchive(out int count)
        {
            count = Capacity;
            lock (_Lock)
            {
                return _Speeds.Count == 0 ? null : _Speeds.ToArray();
            }
        }
    }
}
