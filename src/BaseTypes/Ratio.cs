namespace BaseTypes
{
    // A picture's aspect ratio, X:Y; 0:0 when unknown.
    public class Ratio
    {
        public Ratio(int x, int y)
        {
            X = x;
            Y = y;
        }

        public int X { get; }
        public int Y { get; }

        public bool IsUnknow { get { return X <= 0 || Y <= 0; } }

        public static Ratio Unknow()
        {
            return new Ratio(0, 0);
        }
    }

    // Whether the picture is cut to fill the window (the letterbox of the channel).
    public enum ELetterBox
    {
        no,
    }
}
