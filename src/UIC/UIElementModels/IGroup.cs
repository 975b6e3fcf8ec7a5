using Xamarin.Forms;

namespace UIC.UIElementModels
{
    // A row or column of views that models add their views to (PriroRel's MyGridGroupHor/MyGridGroupVert).
    public interface IGroup
    {
        void AddChild(View v);
        void AddStarChild(View v);
        // A child taking the rest of the space; its index, for SetVisible.
        int AddStarChild(View v, bool bHidden);
        void ClearChilds();
        int GetChildCount();
        object IGroup_GetChild(int index);
        object IGroup_GetParent();
        void SetVisible(int index, bool visible);
    }
}
