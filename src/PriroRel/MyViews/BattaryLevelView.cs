/*
 * A transparent view that keeps a float level and mirrors it into the int bindable ValueProperty
 * scaled by 100, and passes touches on through the Touch2 delegate.
 */
using Xamarin.Forms;

namespace PriroRel.MyViews
{
	class BattaryLevelView : View
    {
		public delegate void SimpleIntHandler(int valueOrMinus);
		public SimpleIntHandler Touch2;

		public void OnTouch(int valueOrMinus)
		{
			if (Touch2 != null)
				Touch2(valueOrMinus);
		}


		public static readonly BindableProperty ValueProperty =
			BindableProperty.Create(
				"Value",
				typeof(int),
				typeof(BattaryLevelView),
				-1, BindingMode.OneWay);

		float _Value = 0;

		public BattaryLevelView()
		{
			this.BackgroundColor = JalneRia.MyColors.Transparent;
		}

        public float Value
		{
			get
			{ 
                return _Value;
            }
			set
			{
                _Value = value;

                // The bindable copy is truncated: 0.75f becomes 75 and 0.759f also becomes 75. The
                // getter returns _Value, so a value set through the bindable property is not seen
                // by Value.
                SetValue(ValueProperty, (int)(value * 100f));
			}
		}
	}
}
