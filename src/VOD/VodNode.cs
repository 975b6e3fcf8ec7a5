namespace VOD
{
    // A film (or folder) of a VOD list: its caption, description, logo and where it plays from.
    public class VodNode
    {
        public string Caption;
        public string Description;
        public string LogoUrl;
        public string Url;
        public VodPath Path;

        public VodNode(string caption, string logoUrl, string url)
        {
            Caption = caption;
            LogoUrl = logoUrl;
            Url = url;
        }
    }
}
