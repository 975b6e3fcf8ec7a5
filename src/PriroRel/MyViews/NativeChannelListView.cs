using PriroRel.MyViews.Helpers;
using UIC.UIElementModels.LongList;
using Xamarin.Forms;

namespace PriroRel.MyViews
{
	// A channel list drawn by the platform's own list (its renderer): the cells' layout, the platform list
	// (Renderer) and the renderer that takes the focus (NavRenderer).
	class NativeChannelListView : View
	{
		public interface INativeChannelListViewRenderer : INativeFocusAPI
		{
			UIC.UICRect IMyFocusable_GetCurrentFocusRect();
		}

		public ChListLayoutCreatorParams _Model;
		public FormsMyControlHelper _FormsMyControlHelper;
		public object Renderer;
		public INativeChannelListViewRenderer NavRenderer;

		public NativeChannelListView(ChListLayoutCreatorParams model)
		{
			_Model = model;
			_FormsMyControlHelper = new FormsMyControlHelper(this, JalneRia.MyColors.Transparent, true);
		}
	}
}
