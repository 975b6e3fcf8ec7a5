namespace UIC.Actions
{
    // A touch or mouse action as the renderers and swipes send it.
    // The spellings of other versions stand for the same actions: Pushed/Motion... are aliases of DOWN/MOVE/UP/RESET.
    // Cancelled (ResizeMenuPanel) has no sender, so it is a value of its own.
    public enum EMyTouchAction
    {
        DOWN,
        MOVE,
        UP,
        RESET,
        NONE,
        DOUBLE_CLICK,
        RIGHT_BUTTON_DOWN,
        RIGHT_BUTTON_UP,
        Cancelled,

        Pushed = DOWN,
        Moved = MOVE,
        Released = UP,
        Exited = RESET,
        Motion = MOVE,
        End = UP,
        Canceled = RESET,
    }
}
