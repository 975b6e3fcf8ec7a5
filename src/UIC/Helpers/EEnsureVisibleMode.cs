namespace UIC.Helpers
{
    // Where a list scrolls a selected item to. TOP is the other versions' name of atTop.
    public enum EEnsureVisibleMode
    {
        None,
        atTop,
        atCenter,
        TOP = atTop,
    }
}
