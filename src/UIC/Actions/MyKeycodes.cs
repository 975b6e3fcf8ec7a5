/*
 * Maps key codes to the OK check and to short labels, holding no state; for keys it does not list,
 * the label falls back to the enum member's name.
 */
namespace UIC.Actions
{
    // Helpers on key codes (MyKeycode): the OK key, and a key's text as menus show it beside an item.
    public static class MyKeycodes
    {
        /// <summary>
        /// Only ENTER counts as OK.
        /// </summary>
        public static bool IsOKKey(MyKeycode k)
        {
            return k == MyKeycode.ENTER;
        }

        public static string KeyCode2String(MyKeycode k)
        {
            // The digit keys are treated as one run in the enum: for VK_NUM_7, subtracting
            // VK_NUM_0 gives 7, shown as "7".
            if (k >= MyKeycode.VK_NUM_0 && k <= MyKeycode.VK_NUM_9)
                return ((int)(k - MyKeycode.VK_NUM_0)).ToString();
            switch (k)
            {
                case MyKeycode.DPAD_UP: return "Up";
                case MyKeycode.DPAD_DOWN: return "Down";
                case MyKeycode.DPAD_LEFT: return "Left";
                case MyKeycode.DPAD_RIGHT: return "Right";
                case MyKeycode.ENTER: return "Enter";
                case MyKeycode.BACK: return "Backspace";
                case MyKeycode.PageUp: return "PgUp";
                case MyKeycode.PageDown: return "PgDn";
                // None gives an empty label, so no key text is shown.
                case MyKeycode.None: return "";
            }
            // Any other key is shown by its enum member name.
            return k.ToString();
        }
    }
}
