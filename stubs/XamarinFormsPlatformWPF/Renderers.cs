// Stand-in for Xamarin.Forms.Platform.WPF (not served here): the renderer base classes. A renderer is given its
// element by SetElement, which calls OnElementChanged (old and new element) and registers it as the element's
// renderer; the element's PropertyChanged reaches OnElementPropertyChanged. The native control's size follows
// the element's (NaN while the element has none), as in the real one.
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Xamarin.Forms.Platform.WPF
{
    /// <summary>
    /// Renderers that pair a Forms element with a WPF element. The layout, scroll and default
    /// renderers build their native control only when the first non-null element arrives, and keep
    /// it for later elements. SetNativeControl copies the element's current size at once. After
    /// that, only the "Width" and "Height" property changes are passed on.
    /// </summary>
    public interface IVisualElementRenderer
    {
        FrameworkElement GetNativeElement();

        void SetElement(VisualElement element);
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; private set; }
        public TElement NewElement { get; private set; }
    }

    public class VisualElementRenderer<TElement, TNativeElement> : IVisualElementRenderer
        where TElement : VisualElement
        where TNativeElement : FrameworkElement
    {
        public TNativeElement Control { get; private set; }
        public TElement Element { get; private set; }

        public FrameworkElement GetNativeElement()
        {
            return Control;
        }

        public void SetElement(VisualElement element)
        {
            TElement oldElement = Element;
            if (oldElement != null)
                oldElement.PropertyChanged -= OnElementPropertyChanged;
            Element = (TElement)element;
            if (Element != null)
            {
                Element.PropertyChanged += OnElementPropertyChanged;
                Platform.SetRenderer(Element, this);
            }
            OnElementChanged(new ElementChangedEventArgs<TElement>(oldElement, Element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
        {
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Width")
                UpdateWidth();
            else if (e.PropertyName == "Height")
                UpdateHeight();
        }

        protected void SetNativeControl(TNativeElement control)
        {
            Control = control;
            UpdateWidth();
            UpdateHeight();
        }

        void UpdateWidth()
        {
            if (Control != null && Element != null)
                Control.Width = Element.Width > 0 ? Element.Width : double.NaN;
        }

        void UpdateHeight()
        {
            if (Control != null && Element != null)
                Control.Height = Element.Height > 0 ? Element.Height : double.NaN;
        }
    }

    public class ViewRenderer<TElement, TNativeElement> : VisualElementRenderer<TElement, TNativeElement>
        where TElement : View
        where TNativeElement : FrameworkElement
    {
    }

    // The native panel of a Forms layout.
    public class FormsPanel : Panel
    {
    }

    public class LayoutRenderer : ViewRenderer<Layout, FormsPanel>
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Layout> e)
        {
            if (e.NewElement != null && Control == null)
                SetNativeControl(new FormsPanel());
            base.OnElementChanged(e);
        }
    }

    public class ScrollViewRenderer : ViewRenderer<ScrollView, ScrollViewer>
    {
        protected override void OnElementChanged(ElementChangedEventArgs<ScrollView> e)
        {
            if (e.NewElement != null && Control == null)
                SetNativeControl(new ScrollViewer { HorizontalScrollBarVisibility = ScrollBarVisibility.Auto, VerticalScrollBarVisibility = ScrollBarVisibility.Auto });
            base.OnElementChanged(e);
        }
    }

    // The renderer of an element that has no renderer of its own: a plain native element.
    public class DefaultViewRenderer : VisualElementRenderer<VisualElement, FrameworkElement>
    {
        protected override void OnElementChanged(ElementChangedEventArgs<VisualElement> e)
        {
            if (e.NewElement != null && Control == null)
                SetNativeControl(new FrameworkElement());
            base.OnElementChanged(e);
        }
    }
}
