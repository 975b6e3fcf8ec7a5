/*
 * A transparent view that fills its width and holds its progress in the one-way int bindable
 * property Value100, which defaults to 0. Its height is fixed to the EPG duration line height from
 * UIC.Dimentions.
 */
using Xamarin.Forms;

namespace PriroRel.MyViews
{
	class MyProgressBar : View
    {
		public static readonly BindableProperty Value100Property =
			BindableProperty.Create(
				"Value100", 
				typeof(int), 
				typeof(MyProgressBar), 
				default(int), BindingMode.OneWay);

		public int Value100
		{
			get { return (int)GetValue(Value100Property); }
			set { SetValue(Value100Property, value); }
		}

		public MyProgressBar()
		{
			HorizontalOptions = LayoutOptions.Fill;
			VerticalOptions = LayoutOptions.Center;
			HeightRequest = UIC.Dimentions.EpgDurationLineHeight;

			this.BackgroundColor = JalneRia.MyColors.Transparent;
		}


    }
}
