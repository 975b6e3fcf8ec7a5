/*
 * A transparent view with two one-way int bindable properties, a 0–100 style value and a
 * locked-or-minus flag. Both default to -1, which lets a renderer tell "not set" apart from real
 * values. Its height is fixed at twice the EPG duration line height, and that height is also
 * exposed statically through FixedHeight.
 */
using Xamarin.Forms;

namespace PriroRel.MyViews
{
	class SimpleSignalIndicator : View
	{
		/// <summary>
		/// The field is named ValueProperty, but the property it registers is named "Value100",
		/// which matches the Value100 wrapper below.
		/// </summary>
		public static readonly BindableProperty ValueProperty =
			BindableProperty.Create(
				"Value100", 
				typeof(int), 
				typeof(SimpleSignalIndicator), 
				-1, BindingMode.OneWay);

		public static readonly BindableProperty LockedOrMinusProperty =
			BindableProperty.Create(
				"LockedOrMinus",
				typeof(int),
				typeof(SimpleSignalIndicator),
				-1, BindingMode.OneWay);

		public int Value100
		{
			get { return (int)GetValue(ValueProperty); }
			set { SetValue(ValueProperty, value); }
		}

		public int LockedOrMinus
		{
			get { return (int)GetValue(LockedOrMinusProperty); }
			set { SetValue(LockedOrMinusProperty, value); }
		}

		public static double FixedHeight
		{
			get
			{
				return UIC.Dimentions.EpgDurationLineHeight * 2;
			}
		}

		public SimpleSignalIndicator()
		{
			this.HorizontalOptions = Xamarin.Forms.LayoutOptions.Fill;
			this.VerticalOptions = Xamarin.Forms.LayoutOptions.Center;

			this.HeightRequest = FixedHeight;

			this.BackgroundColor = JalneRia.MyColors.Transparent;
		}

	}
}
