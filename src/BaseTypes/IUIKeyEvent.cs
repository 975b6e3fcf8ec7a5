namespace BaseTypes
{
    // Where a list hands the keys it doesn't use: right and left out of the list, and taking the focus.
    public interface IUIKeyEvent
    {
        void IUIKeyEvent_OnRight();
        void IUIKeyEvent_OnLeft();
        void IUIKeyEvent_OnFocus();
    }
}
