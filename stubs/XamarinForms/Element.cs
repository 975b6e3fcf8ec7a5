// Stand-in for Xamarin.Forms (not served here): the element tree (Element, VisualElement, View, Layout, Page)
// and Application, with the members the program calls. It keeps property values, the parent/children tree
// (a child takes its parent's binding context unless it has its own; ChildAdded/ChildRemoved), and the bounds
// the platform lays an element out to (raising SizeChanged); no layout engine, no drawing.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Xamarin.Forms
{
    public class Element : BindableObject
    {
        Element _Parent;
        readonly List<Element> _LogicalChildren = new List<Element>();

        public Element Parent
        {
            get { return _Parent; }
            set
            {
                if (_Parent == value)
                    return;
                _Parent = value;
                SetInheritedBindingContext(value?.BindingContext);
                OnParentSet();
            }
        }

        internal static List<Element> _LogicalChildrenOf(Element e)
        {
            return e._LogicalChildren;
        }

        internal IReadOnlyList<Element> LogicalChildren
        {
            get { return _LogicalChildren; }
        }

        public event EventHandler<ElementEventArgs> ChildAdded;
        public event EventHandler<ElementEventArgs> ChildRemoved;

        internal void InsertLogicalChild(int index, Element child)
        {
            _LogicalChildren.Insert(index, child);
            OnChildAdded(child);
        }

        internal void RemoveLogicalChild(Element child)
        {
            if (_LogicalChildren.Remove(child))
                OnChildRemoved(child);
        }

        protected virtual void OnChildAdded(Element child)
        {
            child.Parent = this;
            // The args name no child here or in OnChildRemoved. In Xamarin.Forms, ElementEventArgs
            // carries the added or removed element in its Element property.
            ChildAdded?.Invoke(this, new ElementEventArgs());
        }

        protected virtual void OnChildRemoved(Element child)
        {
            child.Parent = null;
            ChildRemoved?.Invoke(this, new ElementEventArgs());
        }

        protected virtual void OnParentSet()
        {
        }

        protected override void OnBindingContextChanged()
        {
            foreach (var child in _LogicalChildren)
                child.SetInheritedBindingContext(BindingContext);
            base.OnBindingContextChanged();
        }
    }

    public class ElementEventArgs : EventArgs
    {
    }

    [Flags]
    public enum MeasureFlags
    {
        None = 0,
        IncludeMargins = 1
    }

    public class VisualElement : Element
    {
        public static readonly BindableProperty BackgroundColorProperty = BindableProperty.Create("BackgroundColor", typeof(Color), typeof(VisualElement), default(Color));
        public static readonly BindableProperty IsVisibleProperty = BindableProperty.Create("IsVisible", typeof(bool), typeof(VisualElement), true);

        public Color BackgroundColor
        {
            get { return (Color)GetValue(BackgroundColorProperty); }
            set { SetValue(BackgroundColorProperty, value); }
        }

        public bool IsVisible
        {
            get { return (bool)GetValue(IsVisibleProperty); }
            set { SetValue(IsVisibleProperty, value); }
        }

        /// <summary>
        /// In this stub these are plain properties, so setting one raises no PropertyChanged and
        /// takes no binding. In Xamarin.Forms they are bindable properties, as are View's layout
        /// options and Margin.
        /// </summary>
        public double WidthRequest { get; set; } = -1;
        public double HeightRequest { get; set; } = -1;
        public double MinimumWidthRequest { get; set; } = -1;
        public double MinimumHeightRequest { get; set; } = -1;
        public bool InputTransparent { get; set; }
        public double Opacity { get; set; } = 1;
        public bool IsEnabled { get; set; } = true;
        public double TranslationX { get; set; }
        public double TranslationY { get; set; }
        public bool IsFocused { get; private set; }

        public event EventHandler<FocusEventArgs> Focused;
        public event EventHandler<FocusEventArgs> Unfocused;

        public Rectangle Bounds { get; private set; }
        public double X { get { return Bounds.X; } }
        public double Y { get { return Bounds.Y; } }
        public double Width { get; private set; } = -1;
        public double Height { get; private set; } = -1;

        public event EventHandler SizeChanged;

        // Changes between BatchBegin and BatchCommit belong together for the platform's redraw: none here.
        public void BatchBegin()
        {
        }

        public void BatchCommit()
        {
        }

        // No platform moves the focus here: the element takes it.
        public bool Focus()
        {
            if (!IsFocused)
            {
                IsFocused = true;
                Focused?.Invoke(this, new FocusEventArgs());
            }
            return true;
        }

        // The platform gives the element its place; a new size raises PropertyChanged (Width, Height) and reaches
        // OnSizeAllocated and SizeChanged.
        public void Layout(Rectangle bounds)
        {
            // A move that keeps the size raises nothing here, since X and Y only read Bounds. In
            // Xamarin.Forms, X and Y are bindable and raise PropertyChanged as well.
            Bounds = bounds;
            if (Width == bounds.Width && Height == bounds.Height)
                return;
            bool bNewWidth = Width != bounds.Width, bNewHeight = Height != bounds.Height;
            Width = bounds.Width;
            Height = bounds.Height;
            if (bNewWidth)
                OnPropertyChanged("Width");
            if (bNewHeight)
                OnPropertyChanged("Height");
            OnSizeAllocated(Width, Height);
            SizeChanged?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnSizeAllocated(double width, double height)
        {
        }

        // Without a platform there is no native size: the request is the element's own size requests
        // (-1 where none), with its margins if asked.
        public SizeRequest Measure(double widthConstraint, double heightConstraint, MeasureFlags flags = MeasureFlags.None)
        {
            var request = new Size(WidthRequest, HeightRequest);
            var view = this as View;
            if ((flags & MeasureFlags.IncludeMargins) != 0 && view != null)
                request = new Size(request.Width + view.Margin.HorizontalThickness, request.Height + view.Margin.VerticalThickness);
            return new SizeRequest(request);
        }
    }

    public class FocusEventArgs : EventArgs
    {
    }

    public class View : VisualElement
    {
        public LayoutOptions HorizontalOptions { get; set; } = LayoutOptions.Fill;
        public LayoutOptions VerticalOptions { get; set; } = LayoutOptions.Fill;
        public Thickness Margin { get; set; }

        public IList<IGestureRecognizer> GestureRecognizers { get; } = new List<IGestureRecognizer>();
    }

    // A view holding child views.
    public abstract class Layout : View
    {
        public Thickness Padding { get; set; }

        // Lays the children out again: the platform's work; nothing to do without one.
        public void ForceLayout()
        {
        }

        // Puts the child first, under its siblings.
        public void LowerChild(View view)
        {
            if (_LogicalChildrenOf(this).Remove(view))
            {
                _LogicalChildrenOf(this).Insert(0, view);
                OnChildrenReordered();
            }
        }

        internal virtual void OnChildrenReordered()
        {
        }

        public IReadOnlyList<Element> Children
        {
            get { return LogicalChildren; }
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

        // Children keeps the order of the logical children.
        internal override void OnChildrenReordered()
        {
            _Children.Reorder(base.Children);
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
                _Owner.InsertLogicalChild(index, item);
            }

            protected override void RemoveItem(int index)
            {
                var item = this[index];
                base.RemoveItem(index);
                _Owner.RemoveLogicalChild(item);
            }

            protected override void SetItem(int index, T item)
            {
                RemoveItem(index);
                InsertItem(index, item);
            }

            public void Reorder(IReadOnlyList<Element> order)
            {
                Items.Clear();
                foreach (var e in order)
                    if (e is T t)
                        Items.Add(t);
            }

            protected override void ClearItems()
            {
                while (Count > 0)
                    RemoveItem(Count - 1);
            }
        }
    }

    // A page: a new size gives its content the page's area (LayoutChildren).
    public class Page : VisualElement
    {
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            LayoutChildren(0, 0, width, height);
        }

        protected virtual void LayoutChildren(double x, double y, double width, double height)
        {
            foreach (var child in LogicalChildren)
                (child as VisualElement)?.Layout(new Rectangle(x, y, width, height));
        }
    }

    public class Application : Element
    {
        Page _MainPage;

        public Application()
        {
            Current = this;
        }

        public static Application Current { get; set; }

        /// <summary>
        /// This stub holds these properties only in memory. Xamarin.Forms saves them so they last
        /// between launches of the app.
        /// </summary>
        public IDictionary<string, object> Properties { get; } = new Dictionary<string, object>();

        public Page MainPage
        {
            get { return _MainPage; }
            set
            {
                if (_MainPage != null)
                    RemoveLogicalChild(_MainPage);
                _MainPage = value;
                if (value != null)
                    InsertLogicalChild(LogicalChildren.Count, value);
            }
        }
    }
}
