/*
 * Builds WPF context menus and the top menu bar from the shared menu model. GetWpfElement maps a
 * Xamarin.Forms view to its native WPF element through its renderer. ConvertMenus recursively
 * turns a UicMenuItemList into MenuItems and Separators, wiring clicks to RaiseAction and filling
 * submenus only when they open. InitContextMenu installs a placeholder menu and stores an opening
 * callback in the element's Tag; ConvertAndSetContextMenu later refills that menu, so it needs
 * InitContextMenu to have created it.
 */
using ChList;
using System;
using System.Windows.Controls;
using UIC;
using UIC.Actions;
using UIC.MenuModels;
using UIC.TopMenu;
using Xamarin.Forms.Platform.WPF;

namespace ProgDVBPlatformDependedCode
{
    class WpfMenus : UIC.PlatformDepended.IMenus
    {
        /// <summary>
        /// Returns null for a view that has no renderer yet or for an object that is neither a view
        /// nor a FrameworkElement.
        /// </summary>
        static System.Windows.FrameworkElement GetWpfElement(object v)
        {
            if (v is Xamarin.Forms.View)
            {
                var renderer = Xamarin.Forms.Platform.WPF.Platform.GetRenderer(v as Xamarin.Forms.View);
                if(renderer == null)
                    return null;
                return renderer.GetNativeElement();
            }
            return v as System.Windows.FrameworkElement;
        }
        public override void ShowContextMenu(UicMenuItemList uicMenuList, UIC.AppWindows.AppWindow wnd, BaseEngine.GraphID graphID, object mauiView, double x, double y)
        { 
            var fe = GetWpfElement(mauiView);
            if (fe == null)
                return;
            if (fe.ContextMenu == null)
                fe.ContextMenu = new ContextMenu();
            // Existing items are replaced; the menu opens below the element itself.
            ConvertMenus(uicMenuList, fe.ContextMenu.Items,null, graphID);
            fe.ContextMenu.PlacementTarget = fe;
            fe.ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
            fe.ContextMenu.IsOpen = true;
        }
        public override void InitContextMenu(object v, EventHandler onOpening)
        {
            var fe = GetWpfElement(v);
            if (fe == null)
                return;
            // A null callback detaches the menu, the stored callback and the opening handler.
            if (onOpening == null)
            {
                if(fe.ContextMenu!=null)
                {
                    fe.ContextMenu = null;
                    fe.Tag = null;
                    fe.ContextMenuOpening -= C_ContextMenuOpening;
                }
                return;
            }
            var nc = new ContextMenu();
            // A single placeholder item keeps the menu non-empty until the opening callback fills
            // in the real items.
            nc.Items.Add(new MenuItem());
            fe.ContextMenu = nc;
            // The callback is kept in Tag, overwriting anything stored there before;
            // C_ContextMenuOpening reads it back.
            fe.Tag = onOpening;
            fe.ContextMenuOpening += C_ContextMenuOpening;
        }

        private void C_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            var fe = (sender as System.Windows.FrameworkElement);
            if (fe.Tag == null)
                return;
            ((EventHandler)fe.Tag)?.Invoke(sender,null);
        }

        public override void ConvertAndSetContextMenu(UicMenuItemList srList, object v, Node currentNode, BaseEngine.GraphID graphID)
        {
            var card = GetWpfElement(v);
            if (card == null)
                return;
            // Refills the items of the context menu that InitContextMenu attached to this element.
            ConvertMenus(srList, card.ContextMenu.Items, currentNode, graphID);
        }

        /// <summary>
        /// Enabled items use the main color and disabled items the dimmed color.
        /// </summary>
        MenuItem CreateMenuItem(string caption, bool enabled)
        {
            return new MenuItem()
            {
                Header = caption, FontSize = Dimentions.Font_Medium,
                Foreground = new System.Windows.Media.SolidColorBrush(enabled? JalneRia.MyColors.MainColor.ToMediaColor():JalneRia.MyColors.DisabledMainColor.ToMediaColor())
        };
        }

        public void ConvertMenus(UicMenuItemList srList, System.Collections.IList dest,
            Node currentNode, BaseEngine.GraphID graphID)
        {
            // The destination is cleared first, so converting again into the same collection does
            // not duplicate entries.
            dest.Clear();
            foreach (var sr in srList)
            {
                // A divider item adds a Separator before its own menu item; the item itself is
                // still added.
                if (sr.IsDiv)
                {
                    dest.Add(new Separator());
                }
                var it = CreateMenuItem(sr.Text,sr.bEnabled);
                var imgid = PriroRel.Code.FtvPopupMenus.GetImageIDForMenuItem(sr);
                // An icon is attached only when the model item maps to an image ID.
                if (imgid!=null )
                {
                    it.Icon = new System.Windows.Controls.Image()
                    {
                       Source = PriroRel.WPF.Code.WpfChListImages.WpfMyImage(JalneRia.UIImagesManager.UIImagesID2ImageSourceFromFile(imgid))
                    };
                }
                dest.Add(it);
                it.IsEnabled = sr.bEnabled;
                if (sr.Hotkey != MyKeycode.None)
                    it.InputGestureText = MyKeycodes.KeyCode2String(sr.Hotkey);
                if (sr.IsOpeningEventPresent)
                {
                    // A placeholder child makes WPF treat the item as a submenu header, so
                    // SubmenuOpened fires. On open, the children are rebuilt from DoOpeningEvent,
                    // and the item is disabled when that returns null or an empty list.
                    it.Items.Add(new Separator());
                    it.SubmenuOpened += ((object sender, System.Windows.RoutedEventArgs e) =>
                    {
                        e.Handled = true;
                        it.Items.Clear();
                        var uicMenuItemList = sr.DoOpeningEvent();
                        if (uicMenuItemList!=null)
                            ConvertMenus(uicMenuItemList, it.Items, currentNode, graphID);
                        it.IsEnabled = uicMenuItemList!=null && uicMenuItemList.Count > 0;
                    });
                }
                else if (sr.ActionSubMenu != UIC.AppWindows.EMenuMode.NONE)
                {
                    // Action submenus also use a placeholder child, and their items are generated
                    // when the submenu opens. An empty list disables the item and leaves the
                    // placeholder in place.
                    it.Items.Add(new Separator());
                    it.SubmenuOpened += ((object sender, System.Windows.RoutedEventArgs e) =>
                    {
                        e.Handled = true;
                        var lst = UIC.LeftMenuPages.MenuPage.GenMenuItems.GetSubList(sr, currentNode, graphID);
                        if (lst.Count > 0)
                        {
                            ConvertMenus(lst, it.Items, currentNode, graphID);
                        }
                        else
                            it.IsEnabled = false;
                    });
                }
                else
                {
                    it.Click += (sender, e) =>
                    {
                        // The index is looked up when the click happens, so it is the item's
                        // position in srList.
                        sr.RaiseAction(srList.IndexOf(sr));
                    };
                }
            }
        }

        public override void OnMainFormInit()
        {
            // Finds the PART_CommandsBar grid in the window template and uses its parent grid as
            // the container. The new menu is placed in row 2 of that grid only when the OS
            // app-header check is false; otherwise it is created but not added to the visual tree.
            var parent = (PriroRel.WPF.App.g_UiWindow.Template.FindName("PART_CommandsBar", PriroRel.WPF.App.g_UiWindow) as System.Windows.Controls.Grid).Parent as System.Windows.Controls.Grid;
            PriroRel.WPF.App.g_UiWindow._TopMenu = new System.Windows.Controls.Menu();
            PriroRel.WPF.App.g_UiWindow._TopMenu.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            if(!UicTopMainMenu.IsGoodOS4AppHeader)
            {
                parent.Children.Add(PriroRel.WPF.App.g_UiWindow._TopMenu);
                System.Windows.Controls.Grid.SetRow(PriroRel.WPF.App.g_UiWindow._TopMenu, 2);
                PriroRel.WPF.App.g_UiWindow._TopMenu.SizeChanged += _TopMenu_SizeChanged;
            }
        }

        private void _TopMenu_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
        }
    }
}
