// Stand-in for Xamarin.Forms (not served here): the element tree (Element, VisualElement, View, Layout, Page)
// and Application, with the members the program calls. It keeps property values and children; no layout, no drawing.
using System.Collections.Generic;

namespace Xamarin.Forms
{
    public class Element
    {
    }

    public class VisualElement : Element
    {
        public Color BackgroundColor { get; set; }
    }

    public class View : VisualElement
    {
    }

    // A view holding child views.
    public abstract class Layout : View
    {
        protected readonly List<Element> InternalChildren = new List<Element>();

        public IReadOnlyList<Element> Children
        {
            get { return InternalChildren; }
        }
    }

    public class Page : VisualElement
    {
    }

    public class Application : Element
    {
        public static Application Current { get; set; }

        public Page MainPage { get; set; }
    }
}
