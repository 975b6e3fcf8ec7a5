using System.Collections.Generic;
using PriroRel.UIElements;
using PriroRel.UIElements.TopPanel;

namespace UIC.Layouts
{
    // The left caption menu's buttons shown expanded in the toolbar: the toolbar's group they go in and its items.
    internal static class ExpandedButtonPanelForLeftCaptionMenu
    {
        private static readonly List<ITopPanelItem> _Items = new List<ITopPanelItem>();

        // The toolbar's group of the expanded buttons (null while no toolbar is laid out).
        public static MyGridGroupHor g_Group;

        // The toolbar's height when it was last laid out.
        public static double g_LastToolbarHeight;

        public static IEnumerable<ITopPanelItem> g_TopExpandedItems => _Items;

        public static void InitLayout2(MyGridGroupHor group)
        {
            g_Group = group;
        }

        // The toolbar is gone: its group and items are forgotten.
        public static void DoneLayout()
        {
            g_Group = null;
            _Items.Clear();
        }
    }
}
