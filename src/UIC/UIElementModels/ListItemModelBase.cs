using System.ComponentModel;
using UIC.AppWindows;
using UIC.Epg;

namespace UIC.UIElementModels
{
    // The model of a list row: raises PropertyChanged for the bound cell; its owner list (MyListView ...)
    // answers its colour (pressed, mouse-over, focused ...) and takes its clicks.
    public abstract class ListItemModelBase : INotifyPropertyChanged
    {
        public interface IListItemModelBaseOwner
        {
            // The row's background colour: an object, as each platform has its colour type.
            object GetColorForItemModel(ListItemModelBase item);
            void OnItemClickFromItem(ListItemModelBase item);
            void OnItemLongPress(ListItemModelBase item, EpgListModel.EClickSource eClickSource);
            AppWindow GetAppWindow();
        }

        public IListItemModelBaseOwner _OwnerListView;

        public event PropertyChangedEventHandler PropertyChanged;

        protected ListItemModelBase(IListItemModelBaseOwner owner)
        {
            _OwnerListView = owner;
        }

        public void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        // The text whose width sizes the row.
        public virtual string GetTextForWidth()
        {
            return "";
        }

        // The background colour changed (focus, press ...): the model rebuilds what its cell binds to.
        protected virtual void BackgroundColor2Build()
        {
        }
    }
}
