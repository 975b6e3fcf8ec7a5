using Xamarin.Forms;

namespace UIC.Layouts
{
    // A StackLayout with no spacing, named for the logs (like DefaultFrameworkGrid).
    public class DefaultFrameworkStackLayout : StackLayout
    {
        public string _Name;

        public DefaultFrameworkStackLayout(string name)
        {
            _Name = name;
            Spacing = 0;
        }
    }
}
