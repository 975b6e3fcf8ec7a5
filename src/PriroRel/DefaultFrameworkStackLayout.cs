using Xamarin.Forms;

namespace PriroRel
{
	// The program's stack: no spacing between its children; the name tells stacks apart while debugging.
	class DefaultFrameworkStackLayout : StackLayout
	{
		public string _Name;

		public DefaultFrameworkStackLayout(string name)
		{
			_Name = name;
			Spacing = 0;
		}
	}
}
