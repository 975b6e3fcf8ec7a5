/*
 * A RelativeLayout that stores a background colour and a background type and passes each change on
 * to Renderer2 when one is set. While Renderer2 is null the values are only stored, and
 * GetTempBackgroundColor and MyBackgroundType expose them for later reading.
 */
using static PriroRel.MyViews.NativeGradientBackground;
using PriroRel.MyViews.Helpers;
using Xamarin.Forms;

namespace PriroRel.MyViews
{
	class NativeRelativeLayout : RelativeLayout, IChangeColor
	{
		public NativeStackLayout.INativeStackLayout Renderer2 = null;

		EBackgroundType _MyBackgroundType = NativeGradientBackground.EBackgroundType.NoBackgroundSpecified;

		public EBackgroundType MyBackgroundType { get { return _MyBackgroundType;} }

		public Color _TempColor = JalneRia.MyColors.Transparent;

		public NativeRelativeLayout()
		{


		}

		public void MySetBackgroundColor(Color color)
		{
			_TempColor = color;

			if (Renderer2 != null)
				Renderer2.MySetBackgroundColor(color);
		}

		public Color GetTempBackgroundColor()
		{
			return _TempColor;
		}

		/// <summary>
		/// The type is stored even without a renderer, and force is only passed through to
		/// Renderer2.UpdateBackgroundType.
		/// </summary>
		public void SetBackgroundType(EBackgroundType type, bool force)
		{
			_MyBackgroundType = type;

			if (Renderer2 != null)
			{
				Renderer2.UpdateBackgroundType(type, force);
			}
		}


	}
}
