// Stand-in for Xamarin.Forms (not served here): the element tree (Element, VisualElement, View, Layout, Page)
// and Application, with the members the program calls. It keeps property values, the parent/children tree, and
// the bounds the platform lays an element out to (raising SizeChanged); no layout engine, no drawing.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Xamarin.Forms
{
    public class Element : BindableObject
    {
        Element _Parent;

        public Element Parent
        {
            get { return _Parent; }
            set
            {
                if (_Parent == value)
                    return;
                _Parent = value;
                OnParentSet();
            }
        }

        protected virtual void OnParentSet()
        {
        }
    }

    public class VisualElement : Element
    {
        public Color BackgroundColor { get; set; }

        public double WidthRequest { get; set; } = -1;
        public double HeightRequest { get; set; } = -1;
        public double MinimumWidthRequest { get; set; } = -1;
        public bool IsVisible { get; set; } = true;
        public bool InputTransparent { get; set; }
        public double Opacity { get; set; } = 1;

        public Rectangle Bounds { get; private set; }
        public double X { get { return Bounds.X; } }
        public double Y { get { return Bounds.Y; } }
        public double Width { get; private set; } = -1;
        public double Height { get; private set; } = -1;

        public event EventHandler SizeChanged;

        // The platform gives the element its place; a new size reaches OnSizeAllocated and SizeChanged.
        public void Layout(Rectangle bounds)
        {
            Bounds = bounds;
            if (Width == bounds.Width && Height == bounds.Height)
                return;
            Width = bounds.Width;
            Height = bounds.Height;
            OnSizeAllocated(Width, Height);
            SizeChanged?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnSizeAllocated(double width, double height)
        {
        }
    }

    public class View : VisualElement
    {
        public LayoutOptions HorizontalOptions { get; set; } = LayoutOptions.Fill;
        public LayoutOptions VerticalOptions { get; set; } = LayoutOptions.Fill;
        public Thickness Margin { get; set; }
    }

    // A view holding child views.
    public abstract class Layout : View
    {
        protected readonly List<Element> InternalChildren = new List<Element>();

        public IReadOnlyList<Element> Children
        {
            get { return InternalChildren; }
        }

        public event EventHandler<ElementEventArgs> ChildAdded;
        public event EventHandler<ElementEventArgs> ChildRemoved;

        internal void OnChildAdded(Element child, int index)
        {
            InternalChildren.Insert(index, child);
            child.Parent = this;
            ChildAdded?.Invoke(this, new ElementEventArgs(child));
        }

        internal void OnChildRemoved(Element child)
        {
            InternalChildren.Remove(child);
            child.Parent = null;
            ChildRemoved?.Invoke(this, new ElementEventArgs(child));
        }
    }

    public abstract class Layout<T> : Layout where T : View
    {
        readonly ChildCollection _Children;

        protected Layout()
        {
            _Children = new ChildCollection(this);
        }

        public new IList<T> Children
        {
            get { return _Children; }
        }

        // The children: adding or removing one sets its parent and raises the layout's events.
        class ChildCollection : Collection<T>
        {
            readonly Layout<T> _Owner;

            public ChildCollection(Layout<T> owner)
            {
                _Owner = owner;
            }

            protected override void InsertItem(int index, T item)
            {
                base.InsertItem(index, item);
                _Owner.OnChildAdded(item, index);
            }

            protected override void RemoveItem(int index)
            {
                var item = this[index];
                base.RemoveItem(index);
                _Owner.OnChildRemoved(item);
            }

            protected override void SetItem(int index, T item)
            {
                RemoveItem(index);
                InsertItem(index, item);
            }

            protected override void ClearItems()
            {
                while (Count > 0)
                    RemoveItem(Count - 1);
            }
        }
    }

    public class ElementEventArgs : EventArgs
    {
        public Element Element { get; private set; }

        public ElementEventArgs(Element element)
        {
            Element = element;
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
