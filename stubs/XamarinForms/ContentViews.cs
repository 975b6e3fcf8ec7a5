// Stand-in for Xamarin.Forms (not served here): the views and pages that hold one content view (ContentView,
// ScrollView, ContentPage). The content is the holder's child; a page gives it the page's area.
namespace Xamarin.Forms
{
    public class TemplatedView : Layout
    {
    }

    public class ContentView : TemplatedView
    {
        View _Content;

        public View Content
        {
            get { return _Content; }
            set { _Content = ContentHolder.Replace(this, _Content, value); }
        }
    }

    // A content view with a border (colour and rounded corners) and, as in Xamarin.Forms, a padding of 20 by default.
    public class Frame : ContentView
    {
        public Frame()
        {
            Padding = new Thickness(20);
        }

        public Color BorderColor { get; set; }
        public float CornerRadius { get; set; } = -1;
        public bool HasShadow { get; set; } = true;
    }

    public class ScrollView : Layout
    {
        View _Content;

        public View Content
        {
            get { return _Content; }
            set { _Content = ContentHolder.Replace(this, _Content, value); }
        }
    }

    public class TemplatedPage : Page
    {
    }

    public class ContentPage : TemplatedPage
    {
        View _Content;

        public View Content
        {
            get { return _Content; }
            set { _Content = ContentHolder.Replace(this, _Content, value); }
        }
    }

    static class ContentHolder
    {
        // The new content becomes the holder's child in place of the old one.
        public static View Replace(Element holder, View oldContent, View newContent)
        {
            if (oldContent == newContent)
                return newContent;
            if (oldContent != null)
                holder.RemoveLogicalChild(oldContent);
            if (newContent != null)
                holder.InsertLogicalChild(0, newContent);
            return newContent;
        }
    }
}
