using Xamarin.Forms;

namespace PriroRel.MyViews.Helpers
{
    // A view whose background is painted by its renderer: the pressed/focused colours are handed to it.
    internal interface IChangeColor
    {
        void MySetBackgroundColor(Color color);

        Color GetTempBackgroundColor();
    }
}
