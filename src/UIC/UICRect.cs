/*
 * Four public mutable doubles with no checks, so negative or empty sizes are kept as given; Zero
 * has all four at 0.
 */
namespace UIC
{
    // A rectangle in dips: left, top, width, height.
    public struct UICRect
    {
        public static readonly UICRect Zero = new UICRect(0, 0, 0, 0);

        public double Left;
        public double Top;
        public double Width;
        public double Height;

        public UICRect(double left, double top, double width, double height)
        {
            Left = left;
            Top = top;
            Width = width;
            Height = height;
        }
    }
}
