namespace BaseTypes
{
    // A picture's aspect ratio, X:Y.
    public class Ratio
    {
        public Ratio(int x, int y)
        {
            X = x;
            Y = y;
        }

        public int X { get; }
        public int Y { get; }
    }
}
