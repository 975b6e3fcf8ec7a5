using UIC.AppWindows;
using UIC.MenuModels;

namespace UIC.LeftMenuPages
{
    // The menus of the pages as item lists (a page's menu, the context menus of the EPG, an item's sub-menu).
    public static class MenuPage
    {
        public static class GenMenuItems
        {
            // The items of the menu of the mode; refreshIntervalInSeconds: how often the menu is to be rebuilt
            // (0: never). No menu definitions are held here: every mode gives an empty list.
            public static UicMenuItemList CreateMenus3(AppWindow wnd, EMenuMode mode, MenuPanelInitParams imps, out int refreshIntervalInSeconds, bool isContextMenu)
            {
                refreshIntervalInSeconds = 0;
                return new UicMenuItemList();
            }

            // The sub-menu of an item (its ActionSubMenu).
            public static UicMenuItemList GetSubList(UicMenuItem item, ChList.Node currentNode, BaseEngine.GraphID graphID)
            {
                // Filled by CreateMenus3 but then dropped: a sub-menu gets no refresh interval.
                int refreshIntervalInSeconds;
                // A sub-menu is always built as a context menu of the current window, with only
                // the graph set in its init params.
                return CreateMenus3(AppWindowsManager.CurrentWindow, item.ActionSubMenu, new MenuPanelInitParams() { GraphID = graphID }, out refreshIntervalInSeconds, true);
            }
        }
    }
}
