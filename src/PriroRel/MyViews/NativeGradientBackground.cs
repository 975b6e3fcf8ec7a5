/*
 * Keeps the chosen background type and hands it on to the renderer when one is attached; a type
 * set before the renderer exists is only stored, and MyBackgroundType gives it back for reading.
 */
using Xamarin.Forms;

namespace PriroRel.MyViews
{
	// A view painted by its renderer with one of the app's backgrounds.
	class NativeGradientBackground : View
	{
		public enum EBackgroundType
		{
			NoBackgroundSpecified,
			None,
			transparent,
			Color,
			OSD,
			Main,
			Main2,
			MainDialog,
			LeftPanelOnlyLeft,
			FullScreenAsLeft,
			DebugTransparent,
			DebugTransparent20,
			gradientLikeFernandoTopBar
		}

		public interface INativeGradientBackground
		{
			void UpdateBackgroundType(EBackgroundType type, bool force);
		}

		public INativeGradientBackground Renderer = null;

		// The colour of the None background.
		public Color _MyBackColor = JalneRia.MyColors.Transparent;

		/// <summary>
		/// Stays NoBackgroundSpecified until the first SetBackgroundType call.
		/// </summary>
		EBackgroundType _MyBackgroundType = EBackgroundType.NoBackgroundSpecified;

		public EBackgroundType MyBackgroundType { get { return _MyBackgroundType; } }

		public void SetBackgroundType(EBackgroundType type, bool force)
		{
			_MyBackgroundType = type;

			// Without a renderer the call only stores the type; force goes to the renderer
			// unchanged.
			if (Renderer != null)
				Renderer.UpdateBackgroundType(type, force);
		}
	}
}
