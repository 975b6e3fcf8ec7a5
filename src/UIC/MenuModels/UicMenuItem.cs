using System;
using System.Collections.Generic;
using UIC.Actions;
using UIC.AppWindows;

namespace UIC.MenuModels
{
    // An item of a menu (context menu, the app header's menus): text, enabled, check mark, logo, hotkey; its
    // action, or a sub-menu made when it opens (OpeningEvent) or given by a menu mode (ActionSubMenu); or a divider.
    public class UicMenuItem
    {
        public enum EMenuLogos
        {
            None,
            record,
            remind,
            chanalLogoTv,
            chanalLogoRadio,
        }

        public string Text;
        public bool bEnabled = true;
        public bool IsDiv = false;
        public bool IsCheckable = false;
        public bool Checked = false;
        public EMenuLogos MenuLogos = EMenuLogos.None;
        public MyKeycode Hotkey = MyKeycode.None;
        public EMenuMode ActionSubMenu = EMenuMode.NONE;

        // The item's action; the int: the item's index in its list.
        public Action<int> Action;
        // Makes the sub-menu when it opens.
        public Func<UicMenuItemList> OpeningEvent;

        public UicMenuItem(string text, Action<int> action = null)
        {
            Text = text;
            Action = action;
        }

        public bool IsOpeningEventPresent { get { return OpeningEvent != null; } }

        public UicMenuItemList DoOpeningEvent()
        {
            return OpeningEvent != null ? OpeningEvent() : null;
        }

        // Runs the item.
        public void RaiseAction(int index)
        {
            if (Action != null)
            {
                Action(index);
            }
        }
    }

    // A menu: its items in order.
    public class UicMenuItemList : List<UicMenuItem>
    {
    }
}
