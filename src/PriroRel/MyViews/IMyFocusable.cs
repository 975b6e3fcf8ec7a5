using PriroRel.MyViews.Helpers;
using UIC;
using UIC.Helpers;

namespace PriroRel.MyViews
{
	// A view that takes the focus by itself: the focus manager asks it, tells it, and hands it keys.
	interface IMyFocusable
	{
		bool IMyFocusable_IsFocusable();

		void IMyFocusable_OnFocus(bool hasFocus);

		FormsMyControlHelper IMyFocusable_Get();

		bool IMyFocusable_OnMyKeyCode(UICKeyEventArgs args);

		UICRect IMyFocusable_GetCurrentFocusRectOrBounds();
	}
}
