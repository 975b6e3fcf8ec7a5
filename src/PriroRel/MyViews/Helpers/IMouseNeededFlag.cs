namespace PriroRel.MyViews.Helpers
{
    // A view that wants the mouse's moves even without a press.
    internal interface IMouseNeededFlag
    {
        bool IMouseNeededFlag_IsNeed();
    }
}
