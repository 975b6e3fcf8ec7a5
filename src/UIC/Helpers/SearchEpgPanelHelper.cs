/*
 * Connects a toolbar search button to a search text panel. Create must run first, because it
 * builds the model, view and button that every other member uses. The button toggles search mode
 * through SetSearchMode. While search mode is on, the panel view takes part in the toolbar's width
 * layout. Turning it off clears the text and raises Search with "", so listeners drop their
 * filter. Text changes and ENTER both pass the current text through the static Search event, which
 * all instances share.
 */
using System;
using System.Collections.Generic;
using PriroRel.UIElements.TopPanel;
using UIC.UIElementModels;
using UIC.UIElementModels.TopButtons;

namespace UIC.Helpers
{
    // The EPG search of the OSD toolbar: a search button that opens the search box in the toolbar;
    // the text typed is the search (Search raised on each change and on ENTER); BACK or MENU closes it.
    internal class SearchEpgPanelHelper : ISearchTextPanelOwner
    {
        // The text searched for ("" when the search closes).
        public static event Action<string> Search;

        SearchTextPanelModel _Model;
        SearchTextPanelView _View;
        TopButtonSearch _Button;

        public void Create(List<TopButtonBase> buttons, IGroup parent, TopButtonsParams p, object unused)
        {
            _Model = new SearchTextPanelModel(p.OwnerAppWindow, false);
            _View = new SearchTextPanelView(parent, _Model);
            // The view reports text changes, keys and MENU back to this helper through
            // ISearchTextPanelOwner.
            _View.ISearchTextPanelView_SetOwner(this);
            buttons.Add(_Button = new TopButtonSearch(parent, p, this));
        }

        public void AddTopPanelItems(List<ITopPanelItem> items)
        {
            items.Add(_Button);
        }

        public bool ITopPanelItem_UpdateWidthPull(ref double width)
        {
            // Because of the short-circuit, the view is not asked while search mode is off, and
            // the panel claims no extra width.
            return _Model.bSearchMode && _View.ITopPanelItem_UpdateWidthPull(ref width);
        }

        public void ApplyWidth(double width)
        {
            if (_Model.bSearchMode)
                _View.ApplyWidth(width);
        }

        /// <summary>
        /// The order matters: the model flag and the view change first; only closing clears the
        /// text and announces the empty search.
        /// </summary>
        public void SetSearchMode(bool on)
        {
            _Model.bSearchMode = on;
            _View.ISearchTextPanelView_EnableSearchMode(on);
            if (!on)
            {
                _View.ISearchTextPanelView_SetText("", false);
                RaiseSearch("");
            }
        }

        public bool IsSearchMode => _Model.bSearchMode;

        /// <summary>
        /// Static, so every helper raises the same event; with no subscriber the call does nothing.
        /// </summary>
        static void RaiseSearch(string s)
        {
            if (Search != null)
                Search(s);
        }

        public void ISearchTextPanelOwner_OnTextChanged(string text)
        {
            RaiseSearch(text);
        }

        public void ISearchTextPanelOwner_OnEnterKey(string text)
        {
            RaiseSearch(text);
        }

        public void ISearchTextPanelOwner_OnMenu()
        {
            SetSearchMode(false);
        }

        public void ISearchTextPanelOwner_OnKeyPress(UICKeyEventArgs args, ref bool handled)
        {
            // BACK is marked handled on both key down and key up, but closes only on key down, so
            // its key up does not reach other handlers.
            if (args.UpdatedKey == UIC.Actions.MyKeycode.BACK)
            {
                if (args.bIsDown)
                    SetSearchMode(false);
                handled = true;
            }
        }

        public void ISearchTextPanelOwner_OnTextBoxPanelFocus()
        {
        }
    }

    // Opens (or closes) the EPG search box of the toolbar.
    internal class TopButtonSearch : TopButtonBase
    {
        SearchEpgPanelHelper _Helper;

        public TopButtonSearch(IGroup parent, TopButtonsParams p, SearchEpgPanelHelper helper) : base(parent, p)
        {
            _Helper = helper;
        }

        public override string GetImageName()
        {
            return "toolbar_search";
        }

        public override void OnClick()
        {
            // One click opens the search box and the next click closes it.
            _Helper.SetSearchMode(!_Helper.IsSearchMode);
        }
    }
}
