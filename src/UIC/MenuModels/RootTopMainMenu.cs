using UIC.AppWindows;
using UIC.LeftMenuPages;

namespace UIC.MenuModels
{
    // The menus of the application header: one menu, the main menu (the header shows the app's caption on it).
    public static class RootTopMainMenu
    {
        public enum ECase
        {
            Normal,
        }

        public static UicMenuItemList Create(AppWindow wnd, ECase c, bool isSecondWindow, bool isChannelListPresent)
        {
            var main = new UicMenuItem("ProgTV");
            main.OpeningEvent = delegate
            {
                int refreshIntervalInSeconds;
                return MenuPage.GenMenuItems.CreateMenus3(wnd, EMenuMode.MainMenu, new MenuPanelInitParams(EMenuMode.MainMenu), out refreshIntervalInSeconds, false);
            };
            return new UicMenuItemList() { main };
        }
    }
}
