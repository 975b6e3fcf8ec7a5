using System;
using UIC.AppWindows;
using UIC.Helpers;

namespace UIC.UIElementModels
{
    // What the search box reports to its owner: typing, ENTER (or the keyboard's Done/Next/Search), MENU,
    // other keys, getting the focus.
    public interface ISearchTextPanelOwner
    {
        void ISearchTextPanelOwner_OnTextChanged(string text);
        void ISearchTextPanelOwner_OnEnterKey(string text);
        void ISearchTextPanelOwner_OnMenu();
        void ISearchTextPanelOwner_OnKeyPress(UICKeyEventArgs args, ref bool handled);
        void ISearchTextPanelOwner_OnTextBoxPanelFocus();
    }

    // The platform's search box (PriroRel.UIElements.TopPanel.SearchTextPanelView).
    public interface ISearchTextPanelView
    {
        void ISearchTextPanelView_SetOwner(ISearchTextPanelOwner o);
        void ISearchTextPanelView_EnableSearchMode(bool en);
        void ISearchTextPanelView_SelectLastChar();
        void ISearchTextPanelView_ResetSelectionAndCursorToEnd();
        void ISearchTextPanelView_SetText(string s, bool msgMode);
        string ISearchTextPanelView_GetText();
        void ISearchTextPanelView_ShowKeyboard();
        void ISearchTextPanelView_HideKeyboard();
        void ISearchTextPanelView_DoRequestFocus();
        void ISearchTextPanelView_SetNotShowVirtualKeyboard(bool v);
        void ISearchTextPanelView_ShowPopupKeyboardTypeDialog(EventHandler OnOK);
    }

    // The search box's model: its window, whether it takes the rest of its row, and the search mode
    // (keys are the box's only then).
    public class SearchTextPanelModel
    {
        public AppWindow OwnerAppWindow { get; }
        public bool bStretchHorizontally { get; }
        public bool bSearchMode { get; set; }

        public SearchTextPanelModel(AppWindow w, bool stretchHorizontally)
        {
            OwnerAppWindow = w;
            bStretchHorizontally = stretchHorizontally;
        }
    }
}
