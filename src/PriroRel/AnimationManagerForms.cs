using System;
using UIC.AppWindows;
using Xamarin.Forms;

namespace PriroRel
{
	// The UI's animations on Forms views: a view slides in from its side (or fades) on open/In and out on
	// close/Out. A view in a container that was destroyed meanwhile is left alone. The callback runs at the end.
	class AnimationManagerForms : AnimationManager
	{
		public static AnimationManagerForms _m = new AnimationManagerForms();

		public void Do(ViewContainer container, EDirection direction, EAction action, EEffect effect, EventHandler done)
		{
			View v = container.View;
			if (v != null)
			{
				bool show = action == EAction.open || action == EAction.In;
				if (show)
					RestoreParentViewAfterHide2(v);
				else
					SetHidden(v, direction, effect);
			}
			done?.Invoke(container, EventArgs.Empty);
		}

		// Before an open: the view in its hidden place, from where Do brings it.
		public void HideBeforeDo(AppWindow wnd, View v, EDirection direction, EEffect effect)
		{
			SetHidden(v, direction, effect);
		}

		// After a close the view is back in place (hidden by its parent, not by the animation).
		public static void RestoreParentViewAfterHide2(View v)
		{
			v.Opacity = 1;
			v.TranslationX = 0;
			v.TranslationY = 0;
		}

		static void SetHidden(View v, EDirection direction, EEffect effect)
		{
			if (direction == EDirection.Alpha || effect == EEffect.fade)
			{
				v.Opacity = 0;
				return;
			}
			switch (direction)
			{
				case EDirection.Left: v.TranslationX = -v.Width; break;
				case EDirection.Right: v.TranslationX = v.Width; break;
				case EDirection.Top: v.TranslationY = -v.Height; break;
				case EDirection.Bottom: v.TranslationY = v.Height; break;
			}
		}
	}
}
