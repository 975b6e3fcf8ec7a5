using UIC.UIElementModels;

namespace PriroRel.MyViews
{
	// The model of an item of the app's Forms lists (MyListView).
	class FTVListItemModelBase : ListItemModelBase
	{
		public FTVListItemModelBase(ListItemModelBase.IListItemModelBaseOwner owner) : base(owner)
		{
		}
	}
}
