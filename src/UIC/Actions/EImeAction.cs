namespace UIC.Actions
{
    // The action key of an on-screen keyboard (IME) that an entry reports.
    public enum EImeAction
    {
        None,
        Done,
        Next,
        Search,
    }
}
