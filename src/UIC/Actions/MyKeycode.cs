namespace UIC.Actions
{
    // The keys of the keyboard and the remote control. The names that came from several platforms
    // (KEYCODE_DPAD_LEFT, DPAD_LEFT, DpadLeft, VK_DOWN, ...) stand for one key and share its value.
    public enum MyKeycode
    {
        None = 0,
        BACK = 4,
        KEYCODE_BACK = BACK,
        VK_NUM_0 = 7,
        VK_NUM_1,
        VK_NUM_2,
        VK_NUM_3,
        VK_NUM_4,
        VK_NUM_5,
        VK_NUM_6,
        VK_NUM_7,
        VK_NUM_8,
        VK_NUM_9,
        DPAD_UP = 19,
        DpadUp = DPAD_UP,
        DPAD_DOWN = 20,
        DpadDown = DPAD_DOWN,
        VK_DOWN = DPAD_DOWN,
        DPAD_LEFT = 21,
        KEYCODE_DPAD_LEFT = DPAD_LEFT,
        DpadLeft = DPAD_LEFT,
        DPAD_RIGHT = 22,
        KEYCODE_DPAD_RIGHT = DPAD_RIGHT,
        DpadRight = DPAD_RIGHT,
        ENTER = 66,
        KEYCODE_ENTER = ENTER,
        Enter = ENTER,
        MENU = 82,
        PageUp = 92,
        PageDown = 93,
        INFO = 165,
    }
}
