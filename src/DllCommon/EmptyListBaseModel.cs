namespace DllCommon
{
    // The one row of an empty list: its text (localized).
    public class EmptyListBaseModel
    {
        public string Caption { get; private set; }

        public EmptyListBaseModel(string caption)
        {
            Caption = CPC.Loc.g.GetString(caption);
        }
    }
}
