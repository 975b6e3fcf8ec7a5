using UIC.Helpers;

namespace UIC.UIElementModels.BaseListKeyImp
{
    // A list that the key handling of lists (up/down, page up/down, back) moves through.
    public interface IBaseListKeyImpOwner
    {
        void IBaseListKeyImpOwner_SelectItem(int index, EEnsureVisibleMode evm);
        bool IBaseListKeyImpOwner_IsEnabled(int index);
        bool IBaseListKeyImpOwner_IsBackButtonEnabled();
        void IBaseListKeyImpOwner_ToBackButton();
        int IBaseListKeyImpOwner_GetItemCount();
        int IBaseListKeyImpOwner_GetCurrentItemIndex();
        int IBaseListKeyImpOwner_GetPageUpDownCount();
    }
}
