namespace UIC.Actions
{
    // A touch or mouse action as the renderers and swipes send it.
    public enum EMyTouchAction
    {
        DOWN,
        MOVE,
        UP,
        RESET
    }
}
