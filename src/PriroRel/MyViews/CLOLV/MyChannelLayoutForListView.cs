using JalneRia;
using UIC;
using UIC.Epg;
using UIC.UIElementModels;
using Xamarin.Forms;

namespace PriroRel.MyViews.CLOLV
	{
	/// <summary>
	/// relevant for list-view- native IOS/android, non grid UI framework
	/// </summary>
	class MyChannelLayoutForListView : MyChannelLayout
	{
		/// <summary>
		/// Left empty so no click or context menu handlers are attached to the touch background. It
		/// is called from the base constructor.
		/// </summary>
		protected override void InitClickEvent()
		{
		}
	} // MyChannelLayoutForListView
	/// <summary>
	///  a cell that holds a MyChannelLayout[ForListView]. for channels only listview.
	/// </summary>
	class ChannelCellView : MyListView.ListItemViewCellBase
	{
		public ChannelCellView()
		{
			_MyChannelLayout = new MyChannelLayoutForListView();
			// Gives the cell direct access to the caption label built by the layout.
			_Caption = _MyChannelLayout._Caption;

			View = _MyChannelLayout;
		}
		MyChannelLayout _MyChannelLayout;
	} // ChannelCellView
	} //namespace PriroRel.MyViews.CLOLV
