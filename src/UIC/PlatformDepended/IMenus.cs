using System;
using BaseEngine;
using ChList;
using UIC.AppWindows;
using UIC.MenuModels;

namespace UIC.PlatformDepended
{
    // The platform's context menus (on Windows WpfMenus).
    public abstract class IMenus
    {
        // Shows the menu at (x, y) of the view.
        public abstract void ShowContextMenu(UicMenuItemList uicMenuList, AppWindow wnd, GraphID graphID, object view, double x, double y);

        // The view's context menu: onOpening builds it when it opens.
        public abstract void InitContextMenu(object view, EventHandler onOpening);

        // The items become the view's context menu.
        public abstract void ConvertAndSetContextMenu(UicMenuItemList list, object view, Node currentNode, GraphID graphID);

        // The main window is made.
        public abstract void OnMainFormInit();
    }
}
