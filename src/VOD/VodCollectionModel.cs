using System.Collections.Generic;
using UIC.AppWindows;

namespace VOD
{
    // Who a VOD film list reports to: a film clicked (again, when it was already selected), a long press on a film.
    public interface IVodFilmsCollectionViewOwner
    {
        void IVodFilmsCollectionViewOwner_OnClick(VodNode node, bool repeated);
        void IVodFilmsCollectionViewOwner_OnLockPress(VodNode node);
    }

    // A view of a VOD film list.
    public interface IVodCollectionModelView
    {
        void IVodCollectionModelView_BeforeDestroy();
        void IVodCollectionModelView_AfterInitPanel();
        void IVodCollectionModelView_BeforeRequest(bool beforeNewChannels);
        void IVodCollectionModelView_ApplyList(bool isFirst, List<VodNode> list, int selectedIndex);
        int IVodCollectionModelView_GetCount();
        void IVodCollectionModelView_SetFocusItem(int index);
        VodNode IVodCollectionModelView_GetItem(int index);
        int IVodCollectionModelView_GetFocusIndex();
        void IVodCollectionModelView_RequestFucus();
    }

    // A VOD film list of a window: its owner.
    public class VodCollectionModel
    {
        public AppWindow OwnerAppWindow;
        public IVodFilmsCollectionViewOwner _Owner;

        public VodCollectionModel(AppWindow w, IVodFilmsCollectionViewOwner owner)
        {
            OwnerAppWindow = w;
            _Owner = owner;
        }
    }
}
