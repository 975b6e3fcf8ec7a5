using UIC.AppWindows;
using CPC.Loc;

namespace UIC.MenuModels.PopupContextMenus
{
    // The menu of the VOD page (its context menu): back from the page, the main menu, the channel list.
    // node: the film the menu was opened on, or null for the list's own menu; isContextMenu as
    // MenuPage.GenMenuItems.CreateMenus3's.
    public static class VodMenu
    {
        public static UicMenuItemList Create(AppWindow wnd, bool isContextMenu, VOD.VodNode node)
        {
            return new UicMenuItemList()
            {
                new UicMenuItem(g.GetString("Back"), i => wnd.IUIMainApi_Back(EBackType.UIC_Back, EMenuPanelDialogButton.BACK)),
                new UicMenuItem(g.GetString("Main menu"), i => wnd.IUIMainApi_SwitchMode(ELeftPanelMode.Unknown, EVideoPanelMode.Unknown, new MenuPanelInitParams(EMenuMode.MainMenu))),
                new UicMenuItem(g.GetString("Channel list"), i => wnd.IUIMainApi_SwitchMode(ELeftPanelMode.ChannelListMode, EVideoPanelMode.Unknown)),
            };
        }
    }
}
