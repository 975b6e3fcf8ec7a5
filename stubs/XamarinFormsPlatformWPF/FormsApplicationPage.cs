// Stand-in for Xamarin.Forms.Platform.WPF (not served here): the WPF window that shows a Forms application.
// LoadApplication makes the renderer of the application's main page and shows its native element as the window's
// content; the page is laid out to the window's content area. The template: a Grid of three rows, the content in
// row 1 and the Grid PART_CommandsBar in row 2.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Xamarin.Forms.Platform.WPF
{
    public class FormsApplicationPage : Window
    {
        const string g_Template =
            "<ControlTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml' TargetType='Window'>" +
            "<Grid Background='{TemplateBinding Background}'>" +
            "<Grid.RowDefinitions><RowDefinition Height='Auto'/><RowDefinition Height='*'/><RowDefinition Height='Auto'/></Grid.RowDefinitions>" +
            "<Grid x:Name='PART_TopAppBar' Grid.Row='0'/>" +
            "<ContentPresenter x:Name='PART_Content' Grid.Row='1'/>" +
            "<Grid x:Name='PART_CommandsBar' Grid.Row='2'/>" +
            "</Grid></ControlTemplate>";

        Page _Page;
        System.Windows.Size _ContentSize;

        public FormsApplicationPage()
        {
            Template = (ControlTemplate)XamlReader.Parse(g_Template);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            var place = GetTemplateChild("PART_Content") as FrameworkElement;
            if (place != null)
                place.SizeChanged += (s, e) =>
                {
                    _ContentSize = e.NewSize;
                    LayoutPage();
                };
        }

        public void LoadApplication(Application application)
        {
            Application.Current = application;
            _Page = application.MainPage;
            if (_Page == null)
                return;
            var renderer = Platform.GetRenderer(_Page) ?? Platform.CreateRenderer(_Page);
            Content = renderer.GetNativeElement();
            LayoutPage();
        }

        // The page gets the window's content area.
        void LayoutPage()
        {
            if (_Page != null && _ContentSize.Width > 0)
                _Page.Layout(new Rectangle(0, 0, _ContentSize.Width, _ContentSize.Height));
        }
    }
}
