using CPC.Scheduler;
using PriroRel;
using UIC.AppWindows;

namespace UIC.PopupDialogs
{
    // The dialogs made of UI elements (PlatformDialogs.PopupBaseUIElemetsDlg).
    public enum EUIElementsDialogID
    {
        Custom,
        RecordProcessInfo,
        SchedulerEdit_Local,
        SchedulerEdit_Record
    }

    // What such a dialog shows and whom it answers: its window, texts, buttons' events, and the item it is about.
    public class DialogParams
    {
        public AppWindow OwnerAppWindow;
        public string Caption;
        public string Text;
        public string CustomText;
        public SimpleEventHandler OKEvent;
        public SimpleEventHandler CustomEvent;
        public object Tag;
        public SchedulerItem SchedulerItem;
        public bool isNew;

        public DialogParams(AppWindow wnd)
        {
            OwnerAppWindow = wnd;
        }
    }
}
