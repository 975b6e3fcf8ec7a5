using UIC.AppWindows;
using Xamarin.Forms;

namespace PriroRel.UIElements.TopPanel
{
	// A panel of the OSD's top place (the toolbar): CreateView, then AfterCreate once it is in place;
	// OnTimer while shown; OnDestroy when it is replaced.
	abstract class BaseUITopPanel
	{
		public AppWindow OwnerAppWindow { get; private set; }

		protected BaseUITopPanel(AppWindow o)
		{
			OwnerAppWindow = o;
		}

		// The operating system's picture-in-picture of the app window.
		public interface IOsPictureInPicture
		{
			bool IsPossible();
		}

		// The platform's, where it has one: Windows has none.
		public IOsPictureInPicture OsPictureInPicture { get { return null; } }

		public abstract View CreateView();

		public virtual void AfterCreate()
		{
		}

		public virtual void OnTimer()
		{
		}

		public virtual void OnDestroy()
		{
		}
	}

	// An item of a top panel that shows only while there is room: takes its width from parentWidth when shown.
	interface ITopPanelItem
	{
		bool ITopPanelItem_UpdateWidthPull(ref double parentWidth);
	}
}
