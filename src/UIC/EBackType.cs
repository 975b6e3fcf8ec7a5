namespace UIC
{
    // What a Back comes from: the UI's own back (a page's Back or OK button) or the OSD.
    public enum EBackType
    {
        UIC_Back,
        OSD
    }
}
