using PriroRel.MyViews.Helpers;
using Xamarin.Forms;

namespace PriroRel.MyViews
{
	// A transparent view whose renderer hands its touches, clicks and keys to _FormsMyControlHelper.
	class NativeTouchReceiverView : View
	{
		public FormsMyControlHelper _FormsMyControlHelper;

		public NativeTouchReceiverView()
		{
			_FormsMyControlHelper = new FormsMyControlHelper(this, JalneRia.MyColors.Transparent);
		}
	}
}
