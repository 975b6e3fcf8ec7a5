// Stand-in for Xamarin.Forms (not served here): the layouts and views the program builds. They keep their
// children and values; no layout engine, no drawing.
namespace Xamarin.Forms
{
    /// <summary>
    /// This RelativeLayout adds nothing to Layout&lt;View&gt;, so its children carry no position or
    /// size constraints, unlike Xamarin.Forms, whose RelativeLayout.Children.Add overloads take
    /// constraints.
    /// </summary>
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

namespace Xamarin.Forms
{
    using System.Collections.ObjectModel;

    public enum LineBreakMode
    {
        NoWrap,
        WordWrap,
        CharacterWrap,
        HeadTruncation,
        TailTruncation,
        MiddleTruncation
    }

    public enum TextAlignment
    {
        Start,
        Center,
        End
    }

    public class Label : View
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create("Text", typeof(string), typeof(Label));
        public static readonly BindableProperty HorizontalTextAlignmentProperty = BindableProperty.Create("HorizontalTextAlignment", typeof(TextAlignment), typeof(Label), TextAlignment.Start);

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public TextAlignment HorizontalTextAlignment
        {
            get { return (TextAlignment)GetValue(HorizontalTextAlignmentProperty); }
            set { SetValue(HorizontalTextAlignmentProperty, value); }
        }

        /// <summary>
        /// These Label members are plain properties here, with no matching BindableProperty fields
        /// and no change notification, unlike Xamarin.Forms, where they are bindable.
        /// </summary>
        public Color TextColor { get; set; }
        public double FontSize { get; set; }
        public LineBreakMode LineBreakMode { get; set; } = LineBreakMode.WordWrap;
        public TextAlignment VerticalTextAlignment { get; set; }
        public int MaxLines { get; set; } = -1;
        public Thickness Padding { get; set; }
    }

    public enum Aspect
    {
        AspectFit,
        AspectFill,
        Fill
    }

    public class Image : View
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create("Source", typeof(ImageSource), typeof(Image));

        public ImageSource Source
        {
            get { return (ImageSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        public Aspect Aspect { get; set; }
    }

    public enum GridUnitType
    {
        Absolute,
        Star,
        Auto
    }

    public struct GridLength
    {
        public static readonly GridLength Auto = new GridLength(1, GridUnitType.Auto);
        public static readonly GridLength Star = new GridLength(1, GridUnitType.Star);

        public double Value { get; private set; }
        public GridUnitType GridUnitType { get; private set; }

        public GridLength(double value) : this(value, GridUnitType.Absolute) { }

        /// <summary>
        /// This stub stores any value, including negative or NaN, whereas Xamarin.Forms GridLength
        /// throws ArgumentException for those.
        /// </summary>
        public GridLength(double value, GridUnitType type)
        {
            Value = value;
            GridUnitType = type;
        }

        public bool IsAuto { get { return GridUnitType == GridUnitType.Auto; } }
        public bool IsStar { get { return GridUnitType == GridUnitType.Star; } }

        public static implicit operator GridLength(double absoluteValue)
        {
            return new GridLength(absoluteValue);
        }
    }

    public class RowDefinition
    {
        public GridLength Height { get; set; } = GridLength.Star;
    }

    public class ColumnDefinition
    {
        public GridLength Width { get; set; } = GridLength.Star;
    }

    public class RowDefinitionCollection : Collection<RowDefinition>
    {
    }

    public class ColumnDefinitionCollection : Collection<ColumnDefinition>
    {
    }

    // A grid keeps its definitions and each child's cell (row, column and spans as attached values).
    public class Grid : Layout<View>
    {
        /// <summary>
        /// Children here lack the Add(view, column, row) overloads of Xamarin.Forms Grid, so cells
        /// are set only through these attached values.
        /// </summary>
        public static readonly BindableProperty RowProperty = BindableProperty.Create("Row", typeof(int), typeof(Grid), 0);
        public static readonly BindableProperty ColumnProperty = BindableProperty.Create("Column", typeof(int), typeof(Grid), 0);
        public static readonly BindableProperty RowSpanProperty = BindableProperty.Create("RowSpan", typeof(int), typeof(Grid), 1);
        public static readonly BindableProperty ColumnSpanProperty = BindableProperty.Create("ColumnSpan", typeof(int), typeof(Grid), 1);

        public RowDefinitionCollection RowDefinitions { get; set; } = new RowDefinitionCollection();
        public ColumnDefinitionCollection ColumnDefinitions { get; set; } = new ColumnDefinitionCollection();
        public double RowSpacing { get; set; } = 6;
        public double ColumnSpacing { get; set; } = 6;

        public static int GetRow(BindableObject bindable) { return (int)bindable.GetValue(RowProperty); }
        public static int GetColumn(BindableObject bindable) { return (int)bindable.GetValue(ColumnProperty); }
        public static int GetRowSpan(BindableObject bindable) { return (int)bindable.GetValue(RowSpanProperty); }
        public static void SetRow(BindableObject bindable, int value) { bindable.SetValue(RowProperty, value); }
        public static void SetColumn(BindableObject bindable, int value) { bindable.SetValue(ColumnProperty, value); }
        public static void SetRowSpan(BindableObject bindable, int value) { bindable.SetValue(RowSpanProperty, value); }
        public static void SetColumnSpan(BindableObject bindable, int value) { bindable.SetValue(ColumnSpanProperty, value); }
    }
}
