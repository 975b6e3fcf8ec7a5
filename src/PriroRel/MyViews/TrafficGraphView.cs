/*
 * A transparent view for a traffic graph that forwards timer ticks to an optional native renderer.
 * On touch it sends a traffic value to the current window's clock view.
 */
using Xamarin.Forms;

namespace PriroRel.MyViews
{
	class TrafficGraphView : View
    {
		public interface INativeTrafficGraphView
		{
			void OnTimer();

		}

		public INativeTrafficGraphView Renderer;

		public TrafficGraphView(UIC.AppWindows.AppWindow wnd)
		{
			this.BackgroundColor = JalneRia.MyColors.Transparent;

		}

		/// <summary>
		/// Pressing sends the middle traffic speed of the last GraphPlaybackInfo, and sends nothing
		/// if there is none yet. Releasing sends -1.
		/// </summary>
		public void OnTouch(bool up)
		{
			if (up)
			{
				UIC.AppWindows.AppWindowsManager.CurrentWindow.OSD.DoClockViewSetTrafficValue(-1);
			}
			else
			{
				CPC.Engines.GraphPlaybackInfo info = CPC.Engines.GraphPlaybackInfo.LastValue;
				if (info != null)
				{
					UIC.AppWindows.AppWindowsManager.CurrentWindow.OSD.DoClockViewSetTrafficValue(info.Signal.m_TrafficSpeedMiddle);
				}

			}
		}

		public void OnTimer()
		{
			if (Renderer != null)
				Renderer.OnTimer();
		}

    }
}
