using UIC.Actions;
using UIC.AppWindows;

namespace PriroRel.MyViews
{
	// A free area that drags the window: its touches go to the platform's window (DragMove).
	class NativeTouchReceiverMoveWnd : NativeTouchReceiverView
	{
		protected readonly AppWindow _Owner;

		public NativeTouchReceiverMoveWnd(AppWindow o)
		{
			_Owner = o;
			_FormsMyControlHelper.MyTouchDip = OnMyTouch;
		}

		bool OnMyTouch(float x, float y, EMyTouchAction action)
		{
			if (_Owner.PlatformDependedWindowApi == null)
				return false;
			_Owner.PlatformDependedWindowApi.IAppMainWindow_DragMove_Action(action, this);
			return true;
		}
	}

	// The free area of the app header.
	class NativeTouchReceiverAppHeaderMoveWnd : NativeTouchReceiverMoveWnd
	{
		public NativeTouchReceiverAppHeaderMoveWnd(AppWindow o) : base(o)
		{
		}
	}

	// The free area of the window's header buttons.
	class WindowMoveTouchReceiverView : NativeTouchReceiverMoveWnd
	{
		public WindowMoveTouchReceiverView(AppWindow o) : base(o)
		{
		}
	}

	// The middle of the TV/radio panel (between the OSD's places): it drags the window and is where the mouse
	// is watched; the video's context menu is set on it.
	class MiddlePanelTouchTransparencyView : NativeTouchReceiverMoveWnd
	{
		public MiddlePanelTouchTransparencyView(AppWindow o) : base(o)
		{
		}
	}
}
