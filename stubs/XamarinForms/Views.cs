// Stand-in for Xamarin.Forms (not served here): the layouts and views the program builds. They keep their
// children and values; no layout engine, no drawing.
namespace Xamarin.Forms
{
    public class RelativeLayout : Layout<View>
    {
    }

    public enum StackOrientation
    {
        Vertical,
        Horizontal
    }

    public class StackLayout : Layout<View>
    {
        public StackOrientation Orientation { get; set; }
        public double Spacing { get; set; } = 6;
    }
}
