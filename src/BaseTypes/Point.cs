namespace BaseTypes
{
    // A point on the screen, in dips.
    public struct Point
    {
        public double X;
        public double Y;

        public Point(double x, double y)
        {
            X = x;
            Y = y;
        }
    }
}
