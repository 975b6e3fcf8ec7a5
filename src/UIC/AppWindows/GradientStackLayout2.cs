/*
 * Wraps a grid that layers a gradient background under a stack of views, so callers place only the
 * grid and fill the stack. The constructor fixes the stack's direction and, optionally, its
 * stretch. Layout, padding, margin, visibility and batching pass through to the grid, while
 * content calls act on the stack.
 */
using PriroRel.MyViews;
using Xamarin.Forms;

namespace UIC.AppWindows
{
    // A stack of views over a gradient background: Root2 is the view put into layouts (a grid holding the
    // background and the stack); Content is the stack's one view, Add adds one more.
    class GradientStackLayout2
    {
        readonly Grid _Root = new Grid() { RowSpacing = 0, ColumnSpacing = 0 };
        readonly NativeGradientBackground _Background = new NativeGradientBackground();
        readonly StackLayout _Stack = new StackLayout() { Spacing = 0 };

        public GradientStackLayout2(bool isVertical, bool isExpand)
        {
            _Stack.Orientation = isVertical ? StackOrientation.Vertical : StackOrientation.Horizontal;
            // Without isExpand, the root and the stack keep the default Forms layout options.
            if (isExpand)
            {
                _Root.HorizontalOptions = LayoutOptions.FillAndExpand;
                _Root.VerticalOptions = LayoutOptions.FillAndExpand;
                _Stack.HorizontalOptions = LayoutOptions.FillAndExpand;
                _Stack.VerticalOptions = LayoutOptions.FillAndExpand;
            }
            // The background is added first so the grid draws it beneath the stack; both sit in
            // the grid's single cell.
            _Root.Children.Add(_Background);
            _Root.Children.Add(_Stack);
        }

        public Grid Root2 { get { return _Root; } }

        public void SetBackgroundType(NativeGradientBackground.EBackgroundType type, bool force)
        {
            _Background.SetBackgroundType(type, force);
        }

        // The stack's one view (set: replaces the stack's views; null empties it).
        public View Content
        {
            // This reads only the first child, even when Add has put more views after it; an empty
            // stack gives null.
            get { return _Stack.Children.Count > 0 ? _Stack.Children[0] : null; }
            set
            {
                _Stack.Children.Clear();
                if (value != null)
                {
                    _Stack.Children.Add(value);
                }
            }
        }

        public void Add(View view)
        {
            _Stack.Children.Add(view);
        }

        public void ClearChilds()
        {
            _Stack.Children.Clear();
        }

        /// <summary>
        /// Calls must pair with BatchCommit so that changes to several views are applied together
        /// on the root.
        /// </summary>
        public void BatchBegin()
        {
            _Root.BatchBegin();
        }

        public void BatchCommit()
        {
            _Root.BatchCommit();
        }

        /// <summary>
        /// Padding insets both the gradient and the stack, since both are children of the root.
        /// </summary>
        public Thickness Padding
        {
            get { return _Root.Padding; }
            set { _Root.Padding = value; }
        }

        public Thickness Margin
        {
            get { return _Root.Margin; }
            set { _Root.Margin = value; }
        }

        public bool IsVisible
        {
            get { return _Root.IsVisible; }
            set { _Root.IsVisible = value; }
        }

        public LayoutOptions HorizontalOptions
        {
            get { return _Root.HorizontalOptions; }
            set { _Root.HorizontalOptions = value; }
        }

        /// <summary>
        /// These sizes are the root's laid-out size, not the stack's.
        /// </summary>
        public double Width { get { return _Root.Width; } }
        public double Height { get { return _Root.Height; } }
    }
}
